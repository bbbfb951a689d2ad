/*
 * Plays music and sound effects by clip name from one AudioManager kept across scenes. The first
 * instance to wake becomes instance, and later copies destroy themselves. The rest of Awake
 * indexes the serialized clips by name, takes the first AudioSource for music and the second for
 * effects, and mutes music if the saved BGM flag, on by default, is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager instance = null;

    [SerializeField] AudioClip[] _clips;
    Dictionary<string, AudioClip> _clipByName = new Dictionary<string, AudioClip> ();
    AudioSource _bgm;
    AudioSource _sfx;

    void Awake () {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy (gameObject);
            return;
        }
        DontDestroyOnLoad (gameObject);

        foreach (var clip in _clips) {
            // A later clip with a duplicate name replaces the earlier one.
            _clipByName[clip.name] = clip;
        }
        var sources = GetComponents<AudioSource> ();
        _bgm = sources[0];
        _sfx = sources[1];
        toggleBGM (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("BGM", true));
    }

    public void toggleBGM (bool isOn) {
        _bgm.mute = !isOn;
    }

    public void changeVolume (float volume) {
        _bgm.volume = volume;
    }

    public void changeBGM (string name, bool loop) {
        // A name not among the clips throws KeyNotFoundException.
        _bgm.clip = _clipByName[name];
        _bgm.loop = loop;
    }

    public void playBGM () {
        _bgm.Play ();
    }

    public void playSFX (string name) {
        _sfx.PlayOneShot (_clipByName[name]);
    }

    public void hapticHeavyImpact () {
        Handheld.Vibrate ();
    }
}
