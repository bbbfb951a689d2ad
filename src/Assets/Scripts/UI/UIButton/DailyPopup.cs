/*
 * Shows the quit panel that the scene assigns to quit.
 */
using UnityEngine;

public class DailyPopup : MonoBehaviour {
    public GameObject quit;

    public void showQuit () {
        quit.SetActive (true);
    }
}
