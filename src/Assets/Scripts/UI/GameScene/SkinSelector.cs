/*
 * Lets the player preview skins on their own UFO and keep an unlocked one. preview stores the
 * index, passes it with its unlock state to AppliedSkin, swaps the player's sprite and shows the
 * description. next and previous wrap around SkinLoader.skinArray. selectSelectedSkin saves an
 * unlocked skin's index in ObscuredPrefs; otherwise it goes back to the saved skin, or 0 when none
 * is saved.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SkinSelector : MonoBehaviour {
    // SkinDesc hides itself when a skin has no bonus, so the scene hands it in
    [SerializeField] SkinDesc _skinDesc;
    AppliedSkin _appliedSkin;
    SpriteRenderer _playerSr;
    int _index;

    void Awake () {
        var player = GameObject.Find ("PlayerUFO");
        _appliedSkin = player.GetComponent<AppliedSkin> ();
        _playerSr = player.GetComponent<SpriteRenderer> ();
    }

    void Start () {
        preview (ObscuredPrefs.GetInt ("SkinIndex", 0));
    }

    public void getNextSkin () {
        preview ((_index + 1) % SkinLoader.skinArray.Length);
    }

    public void getPrevSkin () {
        // Adding the length keeps the sum non-negative: with n skins, index 0 goes to n − 1.
        preview ((_index + SkinLoader.skinArray.Length - 1) % SkinLoader.skinArray.Length);
    }

    public void selectSelectedSkin () {
        if (isUnlocked (_index)) {
            ObscuredPrefs.SetInt ("SkinIndex", _index);
        } else {
            preview (ObscuredPrefs.GetInt ("SkinIndex", 0));
        }
    }

    bool isUnlocked (int index) {
        return SkinLoader.skinArray[index].type == "unlocked";
    }

    void preview (int index) {
        _index = index;
        var skin = SkinLoader.skinArray[index];
        _appliedSkin.setSkin (index, isUnlocked (index));
        _playerSr.sprite = SpriteManager.instance.getSkin (skin.spriteName);
        _skinDesc.setDesc (skin);
    }
}
