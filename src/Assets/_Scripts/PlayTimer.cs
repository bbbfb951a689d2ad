/*
 * Shows the stage countdown. It updates the number once a second for 60 ticks, pulses the text on
 * each tick and turns it redder below 10. After the last tick it shows a final message and pulses
 * the text endlessly.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PlayTimer : MonoBehaviour {
    int stageDuration = 100;
    Text _text;
    Vector3 _toScale = new Vector3 (1.2f, 1.2f, 1.2f);

    private void Awake () {
        _text = GetComponent<Text> ();
    }

    private void Start () {
        // Registered before the object is hidden; the inactive check stops a later PLAY from
        // starting a second countdown while one is running.
        GameManager.addGameStateListener (a => startTimer (), s => s == AppConst.GAMESTATE.PLAY && !gameObject.activeSelf).AddTo (gameObject);
        gameObject.SetActive (false);
        _text.text = string.Empty;
    }

    private void setText (int remaining) {
        _text.text = string.Intern (remaining.ToString ());
        float gapBetweenVector = 1;
        if (remaining < 10) {
            // Below 10 the text shifts toward red and pulses larger, e.g. 4 gives colour (1, 0.4,
            // 0.4) and a factor of 1.6, scaling to 1.92.
            float x = remaining / 10f;
            _text.color = new Color (1, x, x, 1);
            gapBetweenVector += 1 - x;
        }
        LeanTween.scale (gameObject, _toScale * gapBetweenVector, 0.07f).setEaseOutCubic ();
        LeanTween.scale (gameObject, Vector3.one, 0.07f).setEaseInCubic ().setDelay (0.03f);
    }

    public void setStageDuration (int duration) {
        stageDuration = duration;
    }

    public void startTimer () {
        if (gameObject.activeSelf == false) {
            gameObject.SetActive (true);
        }

        Observable.Interval (TimeSpan.FromSeconds (1)).Where (GameStateChecker.isStatePlay).Take (60).Subscribe (changeTimer, resetSpeedAndToClear).AddTo (gameObject);
    }

    private void changeTimer (long elapsedSeconds) {
        // With the default duration of 100, the first tick (0) shows 59 and the sixtieth tick (59)
        // shows 0. The number follows the interval's own count, so ticks dropped by the state
        // filter still advance it.
        elapsedSeconds = (stageDuration - elapsedSeconds - 1) - 40;
        setText ((int) elapsedSeconds);
    }

    private void resetSpeedAndToClear () {
        LeanTween.cancel (gameObject);
        transform.localScale = Vector3.one;
        _text.text = "Fight to death!";
        _text.fontSize = 84;
        StartCoroutine (pingpongCoroutine ());
    }

    private System.Collections.IEnumerator pingpongCoroutine () {
        while (true) {
            LeanTween.scale (gameObject, _toScale, 0.07f).setLoopPingPong (1);
            yield return SomeUtils.waitForSeconds (0.38f);
        }
    }

    private void OnDisable () {
        LeanTween.cancel (this.gameObject);
        StopAllCoroutines ();
    }
}
