/*
 * Counts the debris pieces a character collects, pulls each piece to the character with a tween,
 * and grows the character every thirteen pieces. increaseCount starts a delayed pull tween, pulses
 * the scale and updates a radial progress fill. Each frame in PLAY, resetTweenerDestination
 * retargets live pulls to where the character is now and drops finished ones. die cancels all pull
 * tweens, and OnDisable calls it without running their completion callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class MergeDebris : MonoBehaviour
{
    public float mergeRadius = 20f;
    public float mergeTweenDuration = 0.1f;
    private int mergeThreshold = 13;
    ShockwaveEffect _mergeEffect;
    CharacterBehaviour _cb;
    SatelliteController _satellites;
    int _collectedCount;
    /// <summary>
    /// A value of -1 means no scale pulse has been started yet.
    /// </summary>
    private int _tweenerId = -1;
    private List<LTDescr> _tweeners = new List<LTDescr>();

    void Awake()
    {
        _mergeEffect = GetComponentInChildren<ShockwaveEffect>();
        _cb = GetComponent<CharacterBehaviour>();
        _satellites = GetComponentInChildren<SatelliteController>();
    }

    void Start()
    {
        _mergeEffect.setRadius(mergeRadius);
        // The effect lasts 1.2 times the pull duration; for 0.1, that is 0.12 seconds.
        _mergeEffect.setEffectDuration(mergeTweenDuration * 1.2f);
        this.gameObject.UpdateAsObservable().Where(GameStateChecker.isStatePlay).Subscribe(resetTweenerDestination).AddTo(this.gameObject);
    }

    private bool checkThreshold(int count)
    {
        return (count >= mergeThreshold);
    }

    public void increaseCount(GravityAffectee ga)
    {
        // Dead characters collect nothing.
        if (this._cb.isDead)
        {
            print(transform.name + " increase");
            return;
        }

        ++_collectedCount;
        // After a 2.2 second delay, each pull lasts between 0.025 and 0.1 seconds, and the piece
        // despawns when the pull completes.
        LTDescr tween = LeanTween.move(ga.gameObject, transform.position, mergeTweenDuration - UnityEngine.Random.Range(0f, 0.075f))
            .setEaseInSine()
            .setDelay(2.2f)
            .setOnComplete(ga.despawnItem);
        _tweeners.Add(tween);

        // Cancels the previous pulse and resets the scale, so back-to-back pickups don't compound
        // the growth.
        if (_tweenerId > 0)
        {
            LeanTween.cancel(_tweenerId);
        }
        transform.localScale = Vector3.one;
        // Ping-pongs once: up to 1.125 and back to 1.
        _tweenerId = LeanTween.scale(gameObject, new Vector3(1.125f, 1.125f, 1.125f), 0.1f).setLoopPingPong(1).id;

        if (_collectedCount >= mergeThreshold)
        {
            // Example: the 13th piece resets the count to 0, so the progress fill below drops to
            // 0.
            _collectedCount = 0;
            _satellites.addSatellite(true);
            _mergeEffect.playEffect(true);
            _cb.setSizeAndSpeed(20);
            this._mergeEffect.setRadius(mergeRadius);

        }

        FillDebrisRadial fillDebrisRadial = GetComponentInChildren<FillDebrisRadial>();
        if (fillDebrisRadial != null)
        {
            // Example: 6 pieces gives 6/13, about 0.46.
            fillDebrisRadial.setProgress((float)_collectedCount / mergeThreshold);
        }

    }

    void resetTweenerDestination(UniRx.Unit a)
    {
        int x = 0;
        // The index advances only when an entry is kept, because RemoveAt shifts later entries
        // down.
        while (x < _tweeners.Count)
        {
            if (LeanTween.isTweening(_tweeners[x].uniqueId))
            {
                _tweeners[x].setTo(transform.position);
                x++;
            }
            else
            {
                _tweeners.RemoveAt(x);
                continue;
            }
        }
    }

    public void die(bool callCB = true)
    {
        foreach (LTDescr curr in this._tweeners)
        {
            // callCB decides whether each cancelled tween still runs its despawn callback.
            LeanTween.cancel(curr.uniqueId, callCB);
        }
        _tweeners.Clear();
        this.StopAllCoroutines();
    }

    private void OnDisable()
    {
        die(false);
    }
}
