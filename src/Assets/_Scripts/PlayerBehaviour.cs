/*
 * Specialises the character for the local player. It restores the saved name, widens the camera as
 * the planet count grows, and after 60 seconds of PLAY fixes the camera size and switches to the
 * intense music. Death goes through freeze, which stops time and plays a squash animation. The
 * first death with a known killer while debrisTracker is active is survived; otherwise deathFreeze
 * marks the player dead and die moves the game to CLEAR two real seconds later.
 */
using System;
using System.Collections;
using Lean.Pool;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBehaviour : CharacterBehaviour {
    public static Action onAttract;

    private MoveCameraWithTouch _mct;
    private float _orthSize;
    private float _unfreezeCamSize;
    private Transform _root;

    private bool _isFirstDeath = true;

    public override Color signatureColor {
        get {
            return _signatureColor;
        }
        set {
            _signatureColor = value;
            _nameLabel.color = signatureColor;
        }
    }

    private void Awake () {
        // This Awake hides the base method, so the base setup is called explicitly; isPlayer is
        // what OuterEdge checks before showing its warning.
        base.Awake ();
        _mct = Camera.main.GetComponent<MoveCameraWithTouch> ();
        isPlayer = true;
        _root = GameObject.Find ("InGameUI").transform;
    }

    private void Start () {
        _nameLabel.text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("P_NAME", "PLAYER");
        GameManager.addGameStateListener (onPlay).AddTo (gameObject);
        onDeathNotify += showCoinEarned;
        _orthSize = CameraBoundary.mainCam.GetComponent<MoveCameraWithTouch> ().minOrthSize;
        _sc.onPlanetCountChange += resizeCam;
        GameManager.addGameStateListener (intensifyBGM, (state => state == AppConst.GAMESTATE.PLAY)).AddTo (gameObject);
    }

    private void intensifyBGM (AppConst.GAMESTATE a) {
        // If the state is no longer PLAY when the 60 seconds end, TakeWhile completes without
        // calling fixedCamSize.
        Observable.Timer (System.TimeSpan.FromSeconds (60)).TakeWhile (GameStateChecker.isStatePlay).Subscribe (fixedCamSize).AddTo (gameObject);
    }

    private void fixedCamSize (long a) {
        _sc.onPlanetCountChange -= resizeCam;
        _mct.resizeOrthSize (15, 2);
        // Fades the volume from 0.5 to 0 over half a second and swaps the BGM at the silent point;
        // the second tween then brings it back to 0.5 over the next half second.
        LeanTween.value (gameObject, 0.5f, 0f, 0.5f).setOnUpdate (AudioManager.instance.changeVolume).setOnComplete (() => {
            AudioManager.instance.changeBGM ("intense", true);
            AudioManager.instance.playBGM ();
        });
        LeanTween.value (gameObject, 0f, 0.5f, 0.5f).setDelay (0.5f).setOnUpdate (AudioManager.instance.changeVolume);
    }

    private void resizeCam (int index) {
        // Each planet widens the view by 1.4 from the minimum size, e.g. a minimum of 8 and index
        // 3 give 12.2.
        _mct.resizeOrthSize (_orthSize + 1.4f * index, 2);
    }

    private void OnDisable () {
        onDeathNotify -= showCoinEarned;
    }

    private void showCoinEarned (CharacterBehaviour c) {
        if (!c.isPlayer) {
            var coinIcon = LeanPool.Spawn (PoolManager.instance.getPrefab ("GetCoinUI"));
            coinIcon.transform.SetParent (_root);
            coinIcon.transform.localScale = Vector3.zero;
            // The icon lives in screen space, so the dead character's position is converted and
            // the target is set 200 pixels higher; the tweens ignore time scale.
            var worldPos = CameraBoundary.mainCam.WorldToScreenPoint (c.transform.position);
            coinIcon.transform.position = worldPos;
            worldPos += new Vector3 (0f, 200f, 0f);
            LeanTween.move (coinIcon.gameObject, worldPos, 1f).setEaseOutSine ().setDelay (0.33f).setOnComplete (() => {
                LeanPool.Despawn (coinIcon, 0);
            }).setIgnoreTimeScale (true);
            LeanTween.alpha (coinIcon.gameObject, 0, 0.5f).setEaseOutSine ().setDelay (0.8f).setIgnoreTimeScale (true);
        }
    }

    protected override void die () {
        MassTracker.instance.characterDies (this);
        MassTracker.instance.fillEmptyWithSurvivors ();

        GameStateChanger.toClear ();
    }

    public override void freeze () {
        _unfreezeCamSize = CameraBoundary.mainCam.orthographicSize;
        LeanTween.moveX (_mct.gameObject, transform.position.x, 0.66f).setIgnoreTimeScale (true);
        LeanTween.moveY (_mct.gameObject, transform.position.y, 0.66f).setIgnoreTimeScale (true);
        _collider.enabled = false;
        _sc.toggleColliders (false);
        // Time stays stopped until continueProcess restores it, so the tweens here and in
        // boingboing ignore time scale and delayedDie waits in real time.
        Time.timeScale = 0;

        boingboing ();
        Camera.main.GetComponent<MoveCameraWithTouch> ().shakey ();
        AudioManager.instance.playSFX ("explosion");

        // A killer must be known, so a timeout from OuterEdge, which clears the killer, never
        // grants this extra life; _isFirstDeath limits the extra life to once.
        if (_isFirstDeath && _killer != null && ItemActivator.isActive ("debrisTracker")) {
            AchievementManager.revengeTarget = _killer;
            _mct.resizeOrthSizeSine (6, 2);
            _isFirstDeath = false;
            LeanPool.Spawn (PoolManager.instance.getPrefab ("LifeLoss"), transform.position, Quaternion.identity);
            continueProcess ();
        } else {
            deathFreeze ();
        }
    }

    private void deathFreeze () {
        _mct.resizeOrthSize (6, 1.5f);
        // PanpareParticle checks isDead to skip the fanfare.
        isDead = true;
        _sc.die ();
        var touch = GetComponent<TouchToMove> ();
        if (touch != null) {
            touch.enabled = false;
        }
        onDeathNotify (this);
        GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
        StartCoroutine (delayedDie ());
    }

    private void boingboing () {
        // Squash and stretch: three cycles 0.45 s apart swap the x and y scales between 0.5 and 1,
        // ending at 1.3 s, and the scale returns to one at 2 s.
        transform.localScale = new Vector3 (1f, 0.5f, 1f);
        for (int i = 0; i < 3; ++i) {
            LeanTween.scaleX (gameObject, 0.5f, 0.2f).setDelay (i * 0.45f).setIgnoreTimeScale (true);
            LeanTween.scaleX (gameObject, 1f, 0.2f).setDelay (i * 0.45f + 0.2f).setIgnoreTimeScale (true);
            LeanTween.scaleY (gameObject, 1f, 0.2f).setDelay (i * 0.45f).setIgnoreTimeScale (true);
            LeanTween.scaleY (gameObject, 0.5f, 0.2f).setDelay (i * 0.45f + 0.2f).setIgnoreTimeScale (true);
        }

        LeanTween.scale (gameObject, Vector3.one, 0.1f).setIgnoreTimeScale (true).setDelay (2f);
        AudioManager.instance.playSFX ("death");
    }

    private void continueProcess () {
        GetComponent<CharacterGetHurt> ().heal ();
        _mct.resizeOrthSize (_unfreezeCamSize, 2f);
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.0166666675f;

        // Blinks eight times, 0.22 s apart, fading only this object and not its children.
        for (int i = 0; i < 8; ++i) {
            LeanTween.alpha (gameObject, 0.1f, 0.1f).setRecursive (false).setDelay (i * 0.22f);
            LeanTween.alpha (gameObject, 1f, 0.1f).setRecursive (false).setDelay (i * 0.22f + 0.1f);
        }

        LeanTween.scale (gameObject, Vector3.one, 0.1f).setIgnoreTimeScale (true);

        // Colliders come back 2.5 unscaled seconds later, leaving a window with no collisions
        // after the revival.
        Observable.Timer (SomeUtils.getTimeSpanFromMilliseconds (2500), Scheduler.MainThreadIgnoreTimeScale).Subscribe (reEnableStuff).AddTo (gameObject);

        AchievementManager.progressAchievement (Achievement.Type.DESTRUCTION, 1, true);
    }

    private void reEnableStuff (long a) {
        _collider.enabled = true;
        _sc.toggleColliders (true);
    }

    private IEnumerator delayedDie () {
        yield return new WaitForSecondsRealtime (2f);
        die ();
    }

    public void setName (string newName) {
        _nameLabel.text = newName;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString ("P_NAME", newName);
    }
}
