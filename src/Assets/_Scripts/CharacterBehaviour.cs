/*
 * Holds a character's shared state: player or not, alive or dead, colour, name label, satellites,
 * collider and killer. Awake finds the parts by name and type. Start gives the character a random
 * name, skins it and subscribes to game states; on the first PLAY it gets one planet and 20 mass
 * through MassTracker. freeze kills the character once: it strips the planets and tells
 * onDeathNotify listeners, then die removes it from MassTracker and deactivates it.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CharacterBehaviour : MonoBehaviour {
    public static Action<CharacterBehaviour> onDeathNotify;

    public bool isPlayer;
    public bool isDead;

    [SerializeField] protected Color _signatureColor = Color.white;
    protected Text _nameLabel;
    protected SatelliteController _sc;
    protected CircleCollider2D _collider;
    protected CharacterBehaviour _killer;
    private bool _hasPlayed = false;

    public virtual Color signatureColor {
        get {
            return _signatureColor;
        }
        set {
            _signatureColor = value;
        }
    }

    protected void Awake () {
        _nameLabel = transform.Find ("NameLabel").GetComponent<Text> ();
        // The label takes the serialized colour only here, so setting signatureColor later doesn't
        // recolour it.
        _nameLabel.color = _signatureColor;
        _sc = GetComponentInChildren<SatelliteController> ();
        _collider = GetComponent<CircleCollider2D> ();
    }

    // enemies only: PlayerBehaviour has its own Start
    void Start () {
        _nameLabel.text = NameLoader.getRandomName ();
        GetComponent<EnemySkinSelector> ().setEnemySkins ();
        // AddTo ends the subscription when this GameObject is destroyed.
        GameManager.addGameStateListener (onPlay).AddTo (gameObject);
    }

    public void onPlay (AppConst.GAMESTATE state) {
        // _hasPlayed keeps a later return to PLAY from adding another planet.
        if (state == AppConst.GAMESTATE.PLAY && !_hasPlayed) {
            _hasPlayed = true;
            _sc.addSatellite (false);
            setSizeAndSpeed (20);
        }
    }

    public void setSizeAndSpeed (int mass) {
        MassTracker.instance.addMassToCharacter (this, mass);
    }

    public void setKiller (CharacterBehaviour killer) {
        _killer = killer;
    }

    public string getKillerName () {
        return _killer == null ? null : _killer.getName ();
    }

    public Color getKillerColor () {
        return _killer.signatureColor;
    }

    public string getName () {
        return _nameLabel.text;
    }

    public virtual void freeze () {
        if (isDead) return;
        isDead = true;
        _sc.die ();
        if (onDeathNotify != null) {
            onDeathNotify (this);
        }
        die ();
    }

    protected virtual void die () {
        MassTracker.instance.characterDies (this);
        gameObject.SetActive (false);
    }
}
