/*
 * Moves the SmallGlitter child's particle system to a given world position and plays it there.
 */
using UnityEngine;

public class BackgroundAnimation : MonoBehaviour {
    ParticleSystem _smallGlitter;

    void Awake () {
        _smallGlitter = transform.Find ("SmallGlitter").GetComponent<ParticleSystem> ();
    }

    public void forceSmallGlitterAtPos (Vector3 pos) {
        _smallGlitter.transform.position = pos;
        _smallGlitter.Play ();
    }
}
