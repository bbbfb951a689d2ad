/*
 * Applies a skin index to the player. Skin 0 shows the core child found in Awake and uses the
 * character's signature colour, while other skins hide that child and use white. A locked skin is
 * tinted dark grey either way. The index is kept for getSkinIndex and passed on to the
 * SatelliteController.
 */
using UnityEngine;

public class AppliedSkin : MonoBehaviour, ISkinIndexRetrievable {

    GameObject _coreForSkin0;
    SpriteRenderer _mySr;
    CharacterBehaviour _playerBehaviour;
    SatelliteController _sc;
    private int _skinIndex;

    void Awake () {
        _coreForSkin0 = transform.Find ("Co\u0010reForSkin0").gameObject;
        _mySr = GetComponent<SpriteRenderer> ();
        _playerBehaviour = GetComponent<CharacterBehaviour> ();
        _sc = GetComponentInChildren<SatelliteController> ();
    }

    public void setSkin (int index, bool isUnlocked) {
        // 0 is the core skin 
        _skinIndex = index;
        if (index == 0) {
            _coreForSkin0.SetActive (true);
            _mySr.color = isUnlocked ? _playerBehaviour.signatureColor : new Color (0.3f, 0.3f, 0.3f, 1);
        } else {
            _coreForSkin0.SetActive (false);
            _mySr.color = isUnlocked ? Color.white : new Color (0.3f, 0.3f, 0.3f, 1);
        }
        _sc.hasSpecialPlanets (index, isUnlocked);
    }

    public int getSkinIndex () {
        return _skinIndex;
    }

}
