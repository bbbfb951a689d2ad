/*
 * Moves the player by drag gestures while the game is in the play state. Finger down anchors a
 * gesture, dragging sets a MoveToDest destination from the drag vector and moves an on-screen
 * indicator, and lifting the finger resets rotation. Leaving play detaches the handlers. At start
 * the object can be placed at a random free spot, the camera is centred on it, and distance moved
 * feeds achievement 11.
 */
using Lean.Touch;
using UniRx;
using UnityEngine;

public class TouchToMove : MonoBehaviour {
    MoveToDest _moveToDest;
    Vector2 _touchBeganPos;

    RectTransform _touchArea, _touchPoint;

    Vector3 _prevPos;

    public bool isRandomPos = true;
    // Use this for initialization
    void Awake () {
        _moveToDest = GetComponent<MoveToDest> ();
        _touchArea = GameObject.Find ("TouchArea").GetComponent<RectTransform> ();
        _touchPoint = _touchArea.Find ("TouchPoint").GetComponent<RectTransform> ();
    }

    // Use this for initialization
    void Start () {
        GameManager.addGameStateListener (subscribeTouch).AddTo (this.gameObject);

        // move starting planet towards
        float bgHalfHeight = CameraBoundary.halfBgHeight * 0.7f;

        float bgHalfWidth = CameraBoundary.halfBgWidth * 0.7f;

        // if unscripted then set random position
        if (isRandomPos) {

            // A spot is redrawn while any collider within 13 units matches the mask, a fixed mask
            // with this object's own layer bit flipped by XOR. Spots stay within 70% of the
            // background's half size on each axis.
            Vector3 newPos = new Vector3 (Random.Range (-bgHalfWidth, bgHalfWidth), Random.Range (-bgHalfHeight, bgHalfHeight), 0);

            while (Physics2D.OverlapCircle (newPos, 13f, 1073611008 ^ (1 << this.gameObject.layer))) {
                newPos = new Vector3 (Random.Range (-bgHalfWidth, bgHalfWidth), Random.Range (-bgHalfHeight, bgHalfHeight), 0);
            }

            GameObject.Find ("BackgroundSpace").GetComponent<BackgroundAnimation> ().forceSmallGlitterAtPos (newPos);
            this.transform.position = newPos;
        }
        // scripted else use planet  position
        Camera.main.transform.position = this.transform.position - new Vector3 (0, 0, 20f);
        // Distance is tracked only while achievement 11 is locked, and the subscription is
        // disposed with this object.
        if (!AchievementManager.isUnlocked (11)) {
            _prevPos = transform.position;
            this.transform.ObserveEveryValueChanged (t => t.position).Subscribe (trackDistanceTraveled).AddTo (this.gameObject);
        }
    }

    private void trackDistanceTraveled (Vector3 newPos) {
        var dist = (newPos - _prevPos).magnitude;
        // Movement counts only once it passes one unit from the last recorded spot. Moving 1.6
        // units reports (int)1.6 + 1 = 2 and resets the reference point.
        if (dist > 1f) {
            AchievementManager.progressAchievement (11, (int) dist + 1, true);
            _prevPos = newPos;
        }
    }

    void subscribeTouch (AppConst.GAMESTATE a) {
        if (GameStateChecker.isStatePlay ()) {
            _moveToDest.startRotationCoroutine ();
            // Handlers are attached on each play-state change and removed on any other state;
            // removing a handler that was never added does nothing.
            LeanTouch.OnFingerDown += touchBegan;
            LeanTouch.OnFingerSet += touchToMove;
            LeanTouch.OnFingerUp += resetRotation;
            _touchArea.gameObject.SetActive (true);
            _touchPoint.gameObject.SetActive (false);

            LeanTween.alpha (_touchArea, 0, 0.1f);
            LeanTween.alpha (_touchPoint, 0, 0.1f);

        } else {
            _moveToDest.stopRotationCoroutine ();
            LeanTouch.OnFingerDown -= touchBegan;
            LeanTouch.OnFingerSet -= touchToMove;
            LeanTouch.OnFingerUp -= resetRotation;

            _touchArea.gameObject.SetActive (false);
            _touchPoint.gameObject.SetActive (false);

        }
    }

    private void touchBegan (LeanFinger finger) {
        if (!finger.IsOverGui) {
            _touchBeganPos = finger.ScreenPosition;
            _touchArea.position = finger.ScreenPosition;

            // The touch area was moved to the finger, so the indicator is drawn around where the
            // drag began.
            LeanTween.alpha (_touchArea, 0.25f, 0.1f);
            LeanTween.alpha (_touchPoint, 0.25f, 0.1f);
        }
    }

    private void touchToMove (LeanFinger finger) {
        // The drag vector is in screen pixels. A drag of 30 pixels or less sets no destination,
        // and the indicator sits at half the drag capped at 175, so a 400-pixel drag draws it at
        // 175.
        if (!finger.IsOverGui) {
            // track current gesture
            Vector2 gesture = finger.ScreenPosition - _touchBeganPos;

            // dont record small gesture
            if (gesture.magnitude > 30) _moveToDest.setDest ((Vector2) transform.position + gesture);

            // cap 'touch point' on the touch area boundary
            _touchPoint.anchoredPosition = Vector2.ClampMagnitude (gesture * 0.5f, 175);
        }

    }

    private void resetRotation (LeanFinger finger) {
        // Runs on every finger lift, even over the GUI, and fades the indicator out.
        _moveToDest.resetRotation ();
        LeanTween.alpha (_touchArea, 0, 0.1f);
        LeanTween.alpha (_touchPoint, 0, 0.1f);
    }
}
