/*
 * The Escape key opens the quit prompt of the DailyPopup found in Awake unless it is already open;
 * quitApplication ends the app.
 */
using UnityEngine;

public class BackButtonToQuit : MonoBehaviour {

    DailyPopup _popup;

    void Awake () {
        _popup = GameObject.Find ("PPAP").GetComponent<DailyPopup> ();
    }

    void Update () {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            if (!_popup.quit.activeSelf)
                _popup.showQuit ();
        }
    }

    public void quitApplication () {
        Application.Quit ();
    }
}
