/*
 * Gives an enemy either a random skin or the default skin 0, then sets its sprite, tint and core
 * child to match and tells its SatelliteController which skin is in use.
 */
using UnityEngine;

public class EnemySkinSelector : MonoBehaviour, ISkinIndexRetrievable {

    SpriteRenderer _target;
    CharacterBehaviour _cb;
    SatelliteController _sc;
    GameObject _coreForSkin0;
    private int _skinIndex;
    void Awake () {
        _target = GetComponent<SpriteRenderer> ();
        _coreForSkin0 = transform.Find ("Co\u0010reForSkin0").gameObject;
        _cb = GetComponent<CharacterBehaviour> ();
        _sc = GetComponentInChildren<SatelliteController> ();

    }

    public void setEnemySkins () {
        // The odds of a random skin grow with days played. 10 days give 0.2, so about one enemy in
        // five gets one, and from 50 days on chance is at least 1, so a random skin is always
        // picked.
        var chance = PlayerPrefs.GetInt ("totalDaysPlayed") / 50f;
        if (chance >= Random.value) {
            // Integer Random.Range excludes its upper bound, so the +1 makes the highest skin
            // index reachable.
            _skinIndex = Random.Range (0, SpriteManager.instance.getMaxSkinIndex () + 1);

            if (_skinIndex == 0) {
                _coreForSkin0.SetActive (true);
                _target.color = _cb.signatureColor;
            } else {
                _coreForSkin0.SetActive (false);
                _target.color = Color.white;
            }
            SkinLoader.SKIN skin = SkinLoader.skinArray[_skinIndex];
            _target.sprite = SpriteManager.instance.getSkin (skin.spriteName);
            _sc.hasSpecialPlanets (_skinIndex, true);
        } else {
            _coreForSkin0.SetActive (true);
            _target.color = _cb.signatureColor;
            SkinLoader.SKIN skin = SkinLoader.skinArray[0];
            _target.sprite = SpriteManager.instance.getSkin (skin.spriteName);
            _sc.hasSpecialPlanets (0, true);
        }
    }

    public int getSkinIndex () {
        return _skinIndex;
    }
}
