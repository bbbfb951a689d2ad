/*
 * Plays an expanding ring burst. A particle system's circle radius is tweened from a stored
 * starting radius down to 0.1, while child sprite rings scale up and fade in and out one after
 * another. setRadius sets the starting radius and playEffect starts every tween. OnDisable cancels
 * them so no tween keeps driving a disabled object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ShockwaveEffect : MonoBehaviour {
    ParticleSystem _particleSystem;
    int _radiusTweener;
    /// <summary>
    /// Length of the radius tween in playEffect; the particles stop when it ends.
    /// </summary>
    float _expectedDuration = 3.25f; // check when adjusting radius, duration, start speed , linear speed 
    float _radius = 1f;
    SpriteRenderer[] _rings;
    // Use this for initialization
    void Awake () {
        _particleSystem = this.GetComponent<ParticleSystem> ();
        _rings = this.GetComponentsInChildren<SpriteRenderer> ();
    }
    void Start () {
        setEffectDuration (_expectedDuration);
    }
    public void setRadius (float radius) {
        // playEffect later starts from the stored third of the argument, but the full argument is
        // applied to the shape at once: 3 gives 3 now and 0.99 on play.
        _radius = radius * 0.33f; // match with shape circle scale ; radius of planet 1 default shape circle per scale planet
        setRadiusOnComponents (radius);
    }
    void setRadiusOnComponents (float radius) {
        var _shape = _particleSystem.shape;
        _shape.radius = radius;
    }
    public void setEffectDuration (float duration) {
    }
    public void playEffect (bool isSuccessful = true) {
        if (!isSuccessful) return;
        setRadiusOnComponents (_radius);
        _particleSystem.Play ();

        // Cancelling by id first keeps a replay from running two radius tweens at once.
        LeanTween.cancel (_radiusTweener);
        _radiusTweener = LeanTween.value (_radius, 0.1f, _expectedDuration).setEaseOutSine ().setOnUpdate (setRadiusOnComponents).setOnComplete (onEffectComplete).id;

        for (int i = 0; i < _rings.Length; i++) {
            // Ring i scales to 1.45 - 0.25i after 0.15 + 0.14i seconds, then fades to 0.25 alpha
            // and back to 0 in two back-to-back half-second tweens. Ring 1 scales to 1.2, fades in
            // from 0.29s to 0.79s and fades out by 1.29s. Cancelling first makes a replay restart
            // from zero.
            LeanTween.cancel (_rings[i].gameObject);
            _rings[i].transform.localScale = Vector3.zero;
            _rings[i].enabled = true;
            _rings[i].color = new Color (1f, 1f, 1f, 0f);
            var ringScale = 1.45f - (i * 0.25f);
            LeanTween.scale (_rings[i].gameObject, new Vector3 (ringScale, ringScale, ringScale), 1f).setEaseOutSine ().setDelay (0.15f + (i * 0.14f));
            LeanTween.alpha (_rings[i].gameObject, 0.25f, 0.5f).setDelay (0.15f + (i * 0.14f));
            LeanTween.alpha (_rings[i].gameObject, 0f, 0.5f).setDelay (0.65f + (i * 0.14f));
        }

    }
    void OnDisable () {
        LeanTween.cancel (_radiusTweener);
        LeanTween.cancel (this.gameObject);
        for (int i = 0; i < _rings.Length; i++) {
            LeanTween.cancel (_rings[i].gameObject);
        }
    }
    void onEffectComplete () {
        _particleSystem.Stop ();
    }

}
