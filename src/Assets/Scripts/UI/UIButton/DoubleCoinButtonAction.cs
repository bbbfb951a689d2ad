/*
 * Opens the spin panel through a rewarded video. Awake hides the panel, and a click hands the
 * panel's showSelf to AdManager.showRewardedVideo, which is the only path in this code that opens
 * it.
 */
using SPIN;
using UnityEngine;
using UnityEngine.UI;

public class DoubleCoinButtonAction : MonoBehaviour {
    Image _image;
    GameObject _spinner, _spinnerSelector, _videoIcon;
    Text _freeSpinLabel;
    Button _button;
    YouSpinMe _spinScreen;

    void Awake () {
        _button = GetComponent<Button> ();
        _image = GetComponent<Image> ();
        _spinner = transform.Find ("Spinner").gameObject;
        _spinnerSelector = transform.Find ("SpinnerSelector").gameObject;
        _videoIcon = transform.Find ("VideoIcon").gameObject;
        _freeSpinLabel = transform.Find ("FreeSpinLabel").GetComponent<Text> ();
        _spinScreen = transform.parent.Find ("SpinPanel").GetComponent<YouSpinMe> ();
        _spinScreen.gameObject.SetActive (false);
    }
    // Use this for initialization
    void Start () {
        _button.onClick.AddListener (showSpinPanel);
    }

    void showSpinPanel () {
        if (AdManager.showRewardedVideo (_spinScreen.showSelf))
        {

        }
    }

}
