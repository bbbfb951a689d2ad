/*
 * A persistent singleton that looks up prefabs by key from a ScriptableObject whose dictionary is
 * built in Awake.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {

	[SerializeField] private PrefabManagerScriptableObject _prefabManagerSO;

    public static PoolManager instance = null;

    
    void Awake() {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate removes only this component and leaves its GameObject in place.
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        _prefabManagerSO.prepareDictionary();
    }

    public GameObject getPrefab(string key) {
        return _prefabManagerSO.getPrefab(key);
    }

}
