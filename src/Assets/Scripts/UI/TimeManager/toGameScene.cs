/*
 * Initialises the app's managers in a fixed order on Awake, then turns logging off so later log
 * calls are dropped, caps the frame rate at 60 and keeps the screen awake.
 */
using UnityEngine;

public class toGameScene : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        LocalNotification.ClearNotifications();
		AdManager.initialize();
        StatisticsManager.initialize();
        AchievementManager.initialize();
        CurrencyManager.initialize();
        SkinLoader.initialize();
        NameLoader.initialize();
        ItemActivator.initialize();
        Debug.unityLogger.logEnabled = false;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
