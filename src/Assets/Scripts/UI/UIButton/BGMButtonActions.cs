/*
 * Toggles background music. A click flips the stored BGM preference, which defaults to on, tells
 * AudioManager and swaps the icon, and Start shows the icon for the stored state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGMButtonActions : MonoBehaviour {
    Button _button;
    Image _icon;
    [SerializeField] Sprite _onIcon;
    [SerializeField] Sprite _offIcon;
    // Use this for initialization
    void Awake () {
        _button = GetComponent<Button> ();
        _icon = transform.Find ("Icon").GetComponent<Image> ();
    }

    // Use this for initialization
    void Start () {
        _button.onClick.AddListener (toggleBGM);
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("BGM", true)) {
            _icon.sprite = _onIcon;
        } else {
            _icon.sprite = _offIcon;
        }
    }

    void toggleBGM () {
        // The new state comes from the stored preference, not from the icon.
        var isOn = !CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("BGM", true);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool ("BGM", isOn);
        AudioManager.instance.toggleBGM (isOn);
        if (isOn) {
            _icon.sprite = _onIcon;
        } else {
            _icon.sprite = _offIcon;
        }
    }
}
