/*
 * Moves a planet in a circle around its parent every LateUpdate and draws a trail behind it with a
 * LineRenderer. initializeOrbit plays the spawn animation: the spin starts fast and slows, the
 * radius grows after a delay, the sprite scales and fades in, and the collider stays off until the
 * radius tween completes. The angle and radius set here are what orbitPosition reads each frame,
 * and disabling the object clears the trail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrbitalMovement : MonoBehaviour {
    private LineRenderer _lr;
    private CircleCollider2D _collider;
    private PlanetDamage _planetDamage;
    private SpriteRenderer _spriteRenderer;
    private PlanetDie _planetDie;

    private float _rotationSpeed = -220f;
    private float _radius;
    private float _currentAngle;

    /// <summary>
    /// Number of trail points; the angular step between points is scaled by _trailLength.
    /// </summary>
    private int _positionCount = 90;
    private float _trailLength = 0.008f;

    private bool _stopForMoment = false;
    private float _timer;

    public Sprite sprite {
        set { _spriteRenderer.sprite = value; }
    }

    public float colliderRadius {
        set { _collider.radius = value; }
    }
    public PlanetDie planetDie {
        get { return _planetDie; }
    }

    private void Awake () {
        _currentAngle = Random.Range (0f, 360f);

        _lr = GetComponent<LineRenderer> ();
        _collider = GetComponent<CircleCollider2D> ();
        _planetDamage = GetComponent<PlanetDamage> ();
        _planetDie = GetComponent<PlanetDie> ();
        _spriteRenderer = GetComponent<SpriteRenderer> ();
    }

    public void initializeOrbit (float radius, float rotationSpeed, Color trailColor) {
        // The radius stays 0 during the 0.75 second delay of the radius tween below, so the planet
        // sits at the parent's origin until it starts moving out.
        _radius = 0;
        _rotationSpeed = rotationSpeed;
        // The speed starts at twenty times the target and eases down over two unscaled seconds,
        // e.g. -220 starts at -4400.
        LeanTween.value (rotationSpeed * 20, rotationSpeed, 2f).setEaseInSine ().setIgnoreTimeScale (true).setOnUpdate (increaseRotationSpeed);
        LeanTween.value (0.5f, radius, 2f).setIgnoreTimeScale (true).setOnUpdate (increaseRadius).setDelay (0.75f).setOnComplete (enableCollider);
        transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
        LeanTween.scale (gameObject, new Vector3 (1.25f, 1.25f, 1.25f), 0.5f).setEaseOutCubic ().setIgnoreTimeScale (true).setDelay (.75f);
        LeanTween.scale (gameObject, Vector3.one, 0.5f).setEaseOutCubic ().setIgnoreTimeScale (true).setDelay (1.75f);
        var col = _spriteRenderer.color;
        col.a = 0;
        _spriteRenderer.color = col;
        LeanTween.alpha (gameObject, 1, 2f).setEaseOutSine ();

        _lr.positionCount = _positionCount;
        trailColor *= 1.5f;
        var gradient = _lr.colorGradient;
        gradient.colorKeys = new GradientColorKey[] {
            new GradientColorKey (Color.white, 0f), new GradientColorKey (trailColor, 1f)
        };
        _lr.colorGradient = gradient;
        _collider.enabled = false;
    }

    private void enableCollider () {
        _collider.enabled = true;
    }

    private void increaseRadius (float newVal) {
        _radius = newVal;
    }

    private void increaseRotationSpeed (float newVal) {
        _rotationSpeed = newVal;
    }

    public void startMovementCoroutine () {
    }

    private IEnumerator orbitalMovementCoroutine () {
        while (true) {
            orbitPosition ();
            if (!_stopForMoment) {
                _currentAngle += _rotationSpeed * Time.deltaTime;
                if (_currentAngle > 360) {
                    _currentAngle -= 360;
                } else if (_currentAngle < 0) {
                    _currentAngle += 360;
                }
            }
            yield return null;
        }
    }

    private void LateUpdate () {
        orbitPosition ();
        if (!_stopForMoment) {
            _currentAngle += _rotationSpeed * Time.deltaTime;
            // The angle wraps back into 0 to 360 by one turn, e.g. 355 plus 11 becomes 6.
            if (_currentAngle > 360) {
                _currentAngle -= 360;
            } else if (_currentAngle < 0) {
                _currentAngle += 360;
            }
        }
    }

    private void orbitPosition () {
        transform.localPosition = new Vector3 (Mathf.Cos (_currentAngle * Mathf.Deg2Rad) * _radius, Mathf.Sin (_currentAngle * Mathf.Deg2Rad) * _radius, 0);

        // The trail is built from the parent's world position, so without a parent only the
        // planet's position is updated.
        if (transform.parent == null) {
            return;
        }

        if (_lr.enabled) {
            _timer += Time.deltaTime * 0.022f;
            if (_timer >= 100f) {
                _timer -= 100f;
            }

            float angle = _currentAngle;
            // PingPong makes the spacing between trail points vary between _trailLength and
            // _trailLength + 0.01 of the speed. At -220 degrees per second each point steps 1.76
            // to 3.96 degrees, opposite to the motion, so the 90 points span roughly 157 to 352
            // degrees.
            float rotationSpeedForLr = _rotationSpeed * (_trailLength + Mathf.PingPong (_timer, 0.01f));
            for (int i = 0; i < _positionCount; ++i) {
                // Trail points add the unrotated orbit offset to the parent's position, whereas
                // the planet itself uses localPosition.
                _lr.SetPosition (i, new Vector3 (transform.parent.position.x + Mathf.Cos (Mathf.Deg2Rad * angle) * _radius, transform.parent.position.y + Mathf.Sin (Mathf.Deg2Rad * angle) * _radius, 0));
                angle -= rotationSpeedForLr;
            }
        }
    }

    /// <summary>
    /// Passes the owner on to PlanetDamage so this planet never hurts the owner's layer.
    /// </summary>
    public void setSafeCharacter (CharacterBehaviour cb) {
        _planetDamage.setSafeCharacter (cb);
    }

    private void OnDisable () {
        _lr.positionCount = 0;
        LeanTween.cancel(this.gameObject);
    }
}
