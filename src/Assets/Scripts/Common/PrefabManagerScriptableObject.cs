/*
 * Looks prefabs up by GameObject name. prepareDictionary must run before getPrefab, and among
 * prefabs with the same name the last one wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabManagerScriptableObject : ScriptableObject {
    public GameObject[] prefabs;
    Dictionary<string, GameObject> _prefabs;

    public void prepareDictionary () {
        _prefabs = new Dictionary<string, GameObject> ();
        foreach (var prefab in prefabs) {
            _prefabs[prefab.name] = prefab;
        }
    }

    public GameObject getPrefab (string key) {
        return _prefabs[key];
    }
}
