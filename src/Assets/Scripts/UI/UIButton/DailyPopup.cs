// Missing game class, written from its callers: the popup holding the quit dialog.
using UnityEngine;

public class DailyPopup : MonoBehaviour {
    public GameObject quit;

    public void showQuit () {
        quit.SetActive (true);
    }
}
