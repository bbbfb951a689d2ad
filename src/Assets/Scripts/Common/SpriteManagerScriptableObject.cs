/*
 * Looks sprites up by name once prepareDictionary has built the map. getSpriteLength counts the
 * array itself, so duplicate names count twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteManagerScriptableObject : ScriptableObject {
    public Sprite[] sprites;
    Dictionary<string, Sprite> _sprites;

    public void prepareDictionary () {
        _sprites = new Dictionary<string, Sprite> ();
        foreach (var sprite in sprites) {
            _sprites[sprite.name] = sprite;
        }
    }

    public Sprite getSprite (string key) {
        return _sprites[key];
    }

    public int getSpriteLength () {
        return sprites.Length;
    }
}
