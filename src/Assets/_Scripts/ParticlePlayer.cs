/*
 * Exposes play, emit and stop calls for the ParticleSystem that RequireComponent guarantees on
 * this object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticlePlayer : MonoBehaviour {

    ParticleSystem _particleSystem;

    private void Awake () {
        _particleSystem = GetComponent<ParticleSystem> ();
    }

    public void playParticle () {
        _particleSystem.Play ();
    }

    public void emitParticles (int count) {
        _particleSystem.Emit (count);
    }

    public void stopParticle () {
        _particleSystem.Stop ();
    }

    public void setIndependant () {
        // Unparents the object so it no longer follows its former parent.
        transform.parent = null;
    }

    private void OnDestroy () {
        StopAllCoroutines ();
    }
}
