/*
 * Plays the win fanfare when the game enters CLEAR while the player's character is not dead. It
 * activates itself, records the win achievements, turns on and plays every fanfare particle system
 * under the particle camera, and plays the win sound.
 */
using UnityEngine;

public class PanpareParticle : MonoBehaviour {

    ParticleSystem[] _ps;
    GameObject _particleCamera;
    SatelliteController _playerSc;
    AudioSource _winSound;


    private void Awake () {
        _particleCamera = GameObject.Find ("ParticleCamera");
        _playerSc = GameObject.Find ("PlayerUFO").GetComponentInChildren<SatelliteController> ();
        _ps = _particleCamera.transform.Find ("Fanfare").GetComponentsInChildren<ParticleSystem> ();
        _winSound = GetComponent<AudioSource> ();
        foreach (var particle in _ps) {
            particle.gameObject.SetActive (false);
        }
        // The filter runs at the moment the state changes, so a player who died before CLEAR gets
        // no fanfare.
        GameManager.addGameStateListener (a => playParticles (), s => s == AppConst.GAMESTATE.CLEAR && !_playerSc.GetComponentInParent<CharacterBehaviour> ().isDead).AddTo (gameObject);
    }

    public void playParticles () {
        gameObject.SetActive (true);
        AchievementManager.progressAchievement (Achievement.Type.WIN, 1, true);
        if (_playerSc.getPlanetCount () == 1) {
            AchievementManager.progressAchievement (Achievement.Type.PERFECT_WIN, 1, true);
        }
        for (int i = 0; i < _ps.Length; ++i) {
            _ps[i].gameObject.SetActive (true);
            _ps[i].Play ();
        }
        _winSound.Play ();
    }
}
