/*
 * Handles a planet's collisions. Hitting something on the planet's own layer destroys this planet
 * through its parent controller. Hitting a hurtable object outside the owner's layer knocks it
 * away and kills it, crediting the owner.
 */
using Lean.Pool;
using UnityEngine;

public class PlanetDamage : MonoBehaviour {
    CharacterBehaviour _cb;

    public void setSafeCharacter (CharacterBehaviour owner) {
        _cb = owner;
    }

    private void OnCollisionEnter2D (Collision2D other) {
        if (other.gameObject.layer == gameObject.layer) {
            var sc = GetComponentInParent<SatelliteController> ();
            GetComponent<CircleCollider2D> ().enabled = false;

            if (sc != null) {
                sc.killPlanet (GetComponent<PlanetDie> ());
            }

            for (int i = 0; i < 3; ++i) {
                LeanPool.Spawn (PoolManager.instance.getPrefab ("HitEffect"), other.contacts[0].point + Random.insideUnitCircle * 2f, Quaternion.identity);
            }
        } else if (other.gameObject.layer != _cb.gameObject.layer) {
            var cgh = other.gameObject.GetComponent<IHurtable> ();
            if (cgh != null) {
                // knock
                other.rigidbody.AddForce ((other.transform.position - transform.position).normalized * 1500f, ForceMode2D.Impulse);

                for (int i = 0; i < 3; ++i) {
                    LeanPool.Spawn (PoolManager.instance.getPrefab ("DeathParticle"), other.contacts[0].point + new Vector2 (Random.Range (-2f, 2f), Random.Range (-2f, 2f)), Quaternion.identity);
                }
                cgh.setKiller (_cb);
                // Infinite damage takes any finite hp to zero or below.
                cgh.getHurt (float.PositiveInfinity);
            }
        }
    }
}
