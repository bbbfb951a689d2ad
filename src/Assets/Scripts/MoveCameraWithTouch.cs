/*
 * Computes a camera position that follows the object named PlayerUFO during PLAY, with an optional
 * short shake, and hands it to CameraBoundary.clampToBoundary. It subscribes to character deaths
 * to shake for half a second on each non-player death. The parameterless shakey instead times its
 * shake in real seconds. Size changes are tweened through orthSizeUpdate, which reapplies the
 * boundary limits on every step. Awake passes the BackgroundSpace sprite size to CameraBoundary.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UniRx;

[RequireComponent(typeof(CameraBoundary))]
public class MoveCameraWithTouch : MonoBehaviour
{
    public float minOrthSize = 45f;
    public float maxOrthSize = 150f;
    CameraBoundary _boundary;
    Transform _target;
    bool _shouldShake;
    private int _tweenId = -1;
    void Awake()
    {
        SpriteRenderer sr = GameObject.Find("BackgroundSpace").GetComponent<SpriteRenderer>();
        CameraBoundary.setBackgroundSize(sr.size.x, sr.size.y);
        _target = GameObject.Find("PlayerUFO").transform;
        _boundary = GetComponent<CameraBoundary>();
    }

    void Start()
    {
        CharacterBehaviour.onDeathNotify += shakey;
    }

    private void OnDisable()
    {
        CharacterBehaviour.onDeathNotify -= shakey;
    }

    public void shakey(CharacterBehaviour cb)
    {
        // Skips player deaths, and skips deaths that arrive while a shake is already running, so
        // timers don't stack.
        if (_shouldShake || cb.isPlayer)
        {
            return;
        }
        _shouldShake = true;
        StartCoroutine(shakeyDuration());
    }

    // unlike above, this method ignores pausing screen
    public void shakey()
    {
        _shouldShake = true;
        StartCoroutine(shakeyDurationIgnoreTimeScale());
    }

    public void stopShake()
    {
        // Stops any pending shake timers so none of them re-clears the flag later.
        StopAllCoroutines();
        _shouldShake = false;
    }

    private IEnumerator shakeyDurationIgnoreTimeScale()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        _shouldShake = false;
    }

    private IEnumerator shakeyDuration()
    {
        // This wait runs in scaled time, so during MassTracker's 0.1 slow motion it lasts five
        // real seconds.
        yield return SomeUtils.waitForSeconds(0.5f);
        _shouldShake = false;
    }

    public void resizeOrthSize()
    {
        // Cancels the earlier size tween by its id so two tweens don't fight over the size.
        if (_tweenId != -1)
        {
            LeanTween.cancel(_tweenId);
        }
        // Eases to minOrthSize over 1.5 seconds, then sets the boundaries once more at the end.
        this._tweenId = LeanTween.value(CameraBoundary.mainCam.orthographicSize, this.minOrthSize, 1.5f).setEaseInSine().setOnUpdate(orthSizeUpdate).setOnComplete(_boundary.setBoundariesForCam).id;
    }

    private void orthSizeUpdate(float val)
    {
        CameraBoundary.mainCam.orthographicSize = val;
        _boundary.setBoundariesForCam();
    }

    public void resizeOrthSize(float newSize, float duration = 2f)
    {
        if (!GameStateChecker.isStatePlay(new Unit()))
        {
            return;
        }
        // Cancels every tween on the camera object so the newest resize wins. Ignoring timeScale
        // keeps the speed the same in slow motion.
        LeanTween.cancel(CameraBoundary.mainCam.gameObject);
        LeanTween
            .value(CameraBoundary.mainCam.gameObject, CameraBoundary.mainCam.orthographicSize, newSize, duration)
            .setEaseOutExpo()
            .setIgnoreTimeScale(true)
            .setOnUpdate(orthSizeUpdate);
    }


    /// <summary>
    /// Same as resizeOrthSize(float, float), but with cubic ease-out.
    /// </summary>
    public void resizeOrthSizeSine(float newSize, float duration = 2f)
    {
        if (!GameStateChecker.isStatePlay(new Unit()))
        {
            return;
        }
        LeanTween.cancel(CameraBoundary.mainCam.gameObject);
        LeanTween
            .value(CameraBoundary.mainCam.gameObject, CameraBoundary.mainCam.orthographicSize, newSize, duration)
            .setEaseOutCubic()
            .setIgnoreTimeScale(true)
            .setOnUpdate(orthSizeUpdate);
    }

    void LateUpdate()
    {
        if (GameStateChecker.isStatePlay(new Unit()))
        {
            Vector3 target = _target.position;
            // The fixed z keeps the camera at a set depth, whatever the target's z is.
            target.z = -20f; // force this

            if (_shouldShake)
            {
                // Adds a random offset of up to 2 units in x and y.
                target += (Vector3)Random.insideUnitCircle * 2f;
            }

            // At 60 fps, the factor is about 0.15, so the camera covers roughly 15% of the
            // remaining gap each frame, whatever timeScale is.
            target = Vector3.Lerp(transform.position, target, Time.unscaledDeltaTime * 9);
            _boundary.clampToBoundary(ref target, true);
        }
        else
        {
            // Leaving PLAY cancels any pending shake.
            _shouldShake = false;
        }

    }
}
