/*
 * A persistent component that starts the Facebook SDK and pauses game time while the SDK hides the
 * game. It also forwards analytics events, deferring generic ones by a frame. A second instance
 * logs an error and quits the application.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using UniRx;
using System;

public class FacebookManager : MonoBehaviour {
    #region Singleton
    public static FacebookManager instance = null;

    void Awake() {
        DontDestroyOnLoad(this.gameObject);

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("FBManager already exists!");
            Application.Quit();
        }

        // If the SDK is already initialized, only app activation is sent; otherwise InitCallback
        // sends it once Init completes.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init (InitCallback, OnHideUnity);
        } else
        {
            FB.ActivateApp();
        }
    }
    #endregion


    

    private void InitCallback () {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private float _prevTimeScale = 1f;
    private void OnHideUnity (bool isGameShown) {
        if (!isGameShown) {
            // The current time scale is kept so that any scale other than 1 comes back when the
            // game is shown again.
            _prevTimeScale = Time.timeScale;
            Time.timeScale = 0;
        } else {
            Time.timeScale = _prevTimeScale;
        }
    }

    public void LogPurchaseEvent(string eventName, double revenue) {

        var eventValue = new Dictionary<string, object>();
        // Revenue is sent as a float sum, tagged with a fixed USD currency parameter.
        eventValue["fb_currency"] = "USD";
        FB.LogAppEvent(
            eventName,
            parameters: eventValue,
            valueToSum: (float) revenue
        );
    }

    public void LogEvent(string eventName, int value) {

        // UniRx's frame timer sends the event one frame later, carrying the name and value as
        // parameters.
        Observable.TimerFrame(1).Subscribe(_=>{
            var collectParameter = new Dictionary<string, object>() {
                {"Name", eventName},
                {"Number", value}
            };
            FB.LogAppEvent(
            eventName,
            parameters: collectParameter
        );
        });
    }
}
