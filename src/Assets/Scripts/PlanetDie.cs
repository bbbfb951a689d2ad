/*
 * Spawns a planet's death effect and debris from the pools, and lets callers switch the planet's
 * own collider on or off.
 */
using UnityEngine;
using Lean.Pool;
using UniRx;
using System;

public class PlanetDie : MonoBehaviour {

    CircleCollider2D _collider;

    private void Awake () {
        _collider = GetComponent<CircleCollider2D> ();
    }

    public void spawnDebris (int count) {
        var deathParticle = LeanPool.Spawn (PoolManager.instance.getPrefab ("DeathParticle"));
        deathParticle.transform.position = transform.position + (Vector3) UnityEngine.Random.insideUnitCircle;

        // Each piece uses a random prefab from Debris0 to Debris8, since the int Random.Range
        // excludes 9, and gets a random rotation.
        for (int i = 0; i < count; ++i) {
            // Spawn debris
            var item = LeanPool.Spawn (PoolManager.instance.getPrefab ("Debris" + UnityEngine.Random.Range (0, 9)),
                transform.position + (Vector3) UnityEngine.Random.insideUnitCircle, Quaternion.Euler (0f, 0f, UnityEngine.Random.Range (-180f, 180f)));
            // The impulse scales with the random offset, which is at most one unit, so each piece
            // flies outward with an impulse of at most 10.
            item.GetComponent<Rigidbody2D> ().AddForce ((item.transform.position - transform.position) * 10f, ForceMode2D.Impulse);

            // disable collider
            item.GetComponent<CircleCollider2D> ().enabled = false;
            // GravityAffectee re-enables the collider one second later; the timer subscription is
            // disposed together with the debris object.
            Observable.Timer (SomeUtils.getTimeSpanFromMilliseconds (1000)).Subscribe (item.GetComponent<GravityAffectee> ().enableCollider).AddTo (item);
        }
    }

    public void toggleCollider (bool isOn) {
        _collider.enabled = isOn;
    }
}
