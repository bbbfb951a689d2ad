/*
 * A persistent singleton giving key-based access to two ScriptableObject sprite sets, general
 * sprites and skins, with both lookups prepared on the first wake. A duplicate removes only its
 * component.
 */
using UnityEngine;


public class SpriteManager : MonoBehaviour {

	[SerializeField] private SpriteManagerScriptableObject _spriteManagerSO;
	[SerializeField] private SpriteManagerScriptableObject _skinManagerSO;

    public static SpriteManager instance = null;

    
    void Awake() {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
            return;
        }


        DontDestroyOnLoad(this.gameObject);
        _spriteManagerSO.prepareDictionary();
        _skinManagerSO.prepareDictionary();
    }

    public int getMaxSkinIndex() {
    	// Returns the highest valid skin index; for example, 8 skins give 7.
    	return _skinManagerSO.getSpriteLength() - 1;
    }

    public Sprite getSprite(string key) {
        return _spriteManagerSO.getSprite(key);
    }

    public Sprite getSkin(string key) {
        return _skinManagerSO.getSprite(key);
    }

}
