/*
 * A persistent singleton that holds the game state as a UniRx ReactiveProperty, which other
 * managers subscribe to through addGameStateListener. On the first wake it hooks scene loads,
 * sizes LeanTween and saves ObscuredPrefs every 20 seconds. It also counts launches in
 * PlayerPrefs.
 */
using UnityEngine;
using UniRx;
using System;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public static GameManager instance = null;
    
    public ReactiveProperty<AppConst.GAMESTATE> gameState = new ReactiveProperty<AppConst.GAMESTATE>(AppConst.GAMESTATE.NULL);

    void Awake() {
        if (instance == null) {
            instance = this;
        } else if(instance != this) {
            Destroy(transform.gameObject);
            return ;
        }
        DontDestroyOnLoad(this.gameObject);
        addOnLoad ();
        // This allows up to 1000 simultaneous tweens.
        LeanTween.init(1000);
        Observable.Interval (TimeSpan.FromSeconds (20)).Subscribe (_ => {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save ();
        });
        Input.multiTouchEnabled = false;

        PlayerPrefs.SetInt ("totalDaysPlayed", PlayerPrefs.GetInt ("totalDaysPlayed", 0) + 1);
    }

    public void addOnLoad ()
    {
        SceneManager.sceneLoaded += toLoad;
    }

    void toLoad (Scene scene, LoadSceneMode loadSceneMode) {
        // Every scene load cancels all running tweens before the state handler runs.
        LeanTween.cancelAll(false);
        GameStateChanger.toLoad();
    }

    public static IDisposable addGameStateListener(Action<AppConst.GAMESTATE> callback, Func<AppConst.GAMESTATE,bool> predicate = null) {
        
        if (predicate != null) {
            // A ReactiveProperty emits its current value on subscribe, so a listener whose
            // predicate matches the current state runs at once. instance must already be set, and
            // disposing the result ends the subscription.
            return instance.gameState.Where(predicate).Subscribe(callback);
        } else {
            return instance.gameState.Subscribe(callback);
        }
    }
}
