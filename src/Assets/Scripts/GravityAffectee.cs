/*
 * Lets a debris piece be collected once. A trigger hit from anything with MergeDebris turns the
 * collider off, so the piece can't count twice; it then passes the piece to that MergeDebris and
 * raises onAttract for the player. OnEnable turns the collider back on for reused pool copies.
 */
using UnityEngine;

public class GravityAffectee : MonoBehaviour {
    CircleCollider2D _collider;

    void Awake () {
        _collider = GetComponent<CircleCollider2D> ();
    }

    void OnEnable () {
        _collider.enabled = true;
    }

    void OnTriggerEnter2D (Collider2D other) {
        var md = other.GetComponent<MergeDebris> ();
        if (md == null) return;

        _collider.enabled = false;
        md.increaseCount (this);
        if (other.GetComponent<CharacterBehaviour> ().isPlayer && PlayerBehaviour.onAttract != null) {
            PlayerBehaviour.onAttract ();
        }
    }

    public void enableCollider (long a) {
        _collider.enabled = true;
    }

    public void despawnItem () {
        Lean.Pool.LeanPool.Despawn (gameObject);
    }
}
