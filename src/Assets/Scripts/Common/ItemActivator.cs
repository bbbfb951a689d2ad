/*
 * Holds on/off flags for four named items and clears every one of them when the game state reaches
 * CLEAR.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UniRx;

public static class ItemActivator {
    
    static Dictionary<string, bool> _itemActivation = new Dictionary<string, bool> {
        { "debrisTracker", false},
        { "doubleExp", false},
        { "extraLife", false},
        { "morePlanet",false }
    };

    static List<string> _keyList;

    public static void initialize() {
        GameManager.addGameStateListener(a=>resetActivationOnLoad(a), a => a == AppConst.GAMESTATE.CLEAR);
        // The keys are copied once so that the reset loop writes to the dictionary without
        // enumerating it. Keys first added later through toggleItem are not reset.
        _keyList = new List<string>( _itemActivation.Keys );
    }

    static void resetActivationOnLoad(AppConst.GAMESTATE a) {
        foreach (string key in _keyList) {
            _itemActivation[key] = false;
        }
    }

    public static void toggleItem(string key, bool isOn) {
        _itemActivation[key] = isOn;
    }

    public static bool isActive(string key) {
        // An unknown key throws KeyNotFoundException here, whereas toggleItem would add it.
        return _itemActivation[key];
    }
}
