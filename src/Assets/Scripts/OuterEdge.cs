/*
 * Runs the shrinking arena edge. When the game enters PLAY, the edge radius tweens down and also
 * sets the safe zone, the edge particles and the stage spawn radius. A character that leaves the
 * circle takes a slot in a fixed death-timer table, and a per-frame coroutine freezes it if it is
 * still outside after 3.33 seconds. Re-entering the circle clears the slot. For the player,
 * leaving also shows the warning message and ramps up a noise sound, and re-entering hides and
 * stops both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OuterEdge : MonoBehaviour {

    private class DeathTimer {
        public CharacterBehaviour cb;
        public float timer;
    }

    private CircleCollider2D _circle;
    private CircleCollider2D _safeZone;
    private ParticleSystem _ps;
    private ParticleSystem _outerPs;
    /// <summary>
    /// Twelve reusable slots, all created in Awake so no entry is null; a slot is free while its cb
    /// is null.
    /// </summary>
    private DeathTimer[] _deathTimer = new DeathTimer[12];
    private GTFOMessage _gtfo;
    private AudioSource _as;
    private Coroutine _noiseCoroutine;

    private StageMaker _stageMaker;


    private void Awake () {
        _circle = GetComponent<CircleCollider2D> ();
        _safeZone = transform.Find ("SafeZone").GetComponent<CircleCollider2D> ();
        _ps = GetComponent<ParticleSystem> ();
        _outerPs = transform.Find ("OUTER").GetComponent<ParticleSystem> ();
        _gtfo = GameObject.Find ("GTFO").GetComponent<GTFOMessage> ();

        for (int i = 0; i < _deathTimer.Length; i++) {
            _deathTimer[i] = new DeathTimer ();
        }
        _as = GetComponent<AudioSource> ();
        _stageMaker = GameObject.Find ("-- Stage Maker ---").GetComponent<StageMaker> ();
    }

    private void Start () {
        GameManager.addGameStateListener (shrinkUponPlay).AddTo (this.gameObject);
    }

    private void shrinkUponPlay (AppConst.GAMESTATE state) {
        if (state == AppConst.GAMESTATE.PLAY) {
            // The shrink starts only if no tween is running on this object, so a repeated PLAY
            // does not restart it; the radius goes from 130 to 8 over 100 seconds, easing out so
            // most of the shrinking happens early.
            if (!LeanTween.isTweening (this.gameObject)) LeanTween.value (this.gameObject, 130, 8, 100).setEaseOutCubic ().setOnUpdate (resizeRadius);
            StartCoroutine (deathTimerCoroutine ());
        } else {
            StopAllCoroutines ();
            _as.Stop ();
        }
    }

    private IEnumerator deathTimerCoroutine () {
        while (true) {
            for (int i = 0; i < _deathTimer.Length; i++) {
                if (_deathTimer[i].cb == null) {
                    continue;
                }
                _deathTimer[i].timer -= Time.deltaTime;
                // When the timer runs out, the killer is cleared before freezing so nobody is
                // credited with the kill, and a character that is already deactivated is skipped;
                // the slot is freed either way.
                if (_deathTimer[i].timer < 0) {
                    if (_deathTimer[i].cb.gameObject.activeSelf) {
                        _deathTimer[i].cb.setKiller (null);
                        _deathTimer[i].cb.freeze ();
                    }
                    _deathTimer[i].cb = null;
                }
            }
            yield return null;
        }
    }

    private void resizeRadius (float val) {
        _circle.radius = val;
        // The safe zone stays 8 units inside the edge but never goes below 7, e.g. val 50 gives 42
        // and val 12 gives 7; the particle shapes sit 5 units outside the edge.
        _safeZone.radius = Mathf.Max (val - 8, 7);
        var psShape = _ps.shape;
        psShape.radius = (val + 5);
        var outerShape = _outerPs.shape;
        outerShape.radius = (val + 5);
        _stageMaker.spawnRadius = val;
    }

    private void OnTriggerExit2D (Collider2D other) {
        var cb = other.GetComponent<CharacterBehaviour> ();
        if (cb != null) {
            int emptyIndex = -1;
            // The scan remembers the last free slot and returns early if this character already
            // has a timer, so its countdown is not reset.
            for (int i = 0; i < _deathTimer.Length; i++) {
                if (_deathTimer[i].cb == null) {
                    emptyIndex = i;
                } else if (_deathTimer[i].cb == cb) {
                    return;
                }
            }
            _deathTimer[emptyIndex].cb = cb;
            _deathTimer[emptyIndex].timer = 3.33f;
            if (cb.isPlayer) {
                _gtfo.gameObject.SetActive (true);
                _gtfo.playGTFO ();
                _as.Play ();
                _as.volume = 0.1f;
                if (_noiseCoroutine == null) {
                    _noiseCoroutine = StartCoroutine (getLouder ());
                }
            }
        }
    }

    private void OnTriggerEnter2D (Collider2D other) {
        var cb = other.GetComponent<CharacterBehaviour> ();
        if (cb != null) {
            for (int i = 0; i < _deathTimer.Length; i++) {
                if (_deathTimer[i].cb == cb) {
                    _deathTimer[i].cb = null;
                    _deathTimer[i].timer = 3.33f;
                    break;
                }
            }
            if (cb.isPlayer) {
                _gtfo.StopAllCoroutines ();
                _gtfo.gameObject.SetActive (false);
                _as.Stop ();
                if (_noiseCoroutine != null) {
                    StopCoroutine (_noiseCoroutine);
                    _noiseCoroutine = null;
                }
            }
        }
    }

    private IEnumerator getLouder () {
        // Volume rises 0.25 per second from 0.1 and reaches 0.8 after about 2.8 seconds; the last
        // step can overshoot, hence the clamp.
        while (_as.volume < 0.8f) {
            _as.volume += Time.deltaTime * 0.25f;
            yield return null;
        }
        _as.volume = 0.8f;
    }
}
