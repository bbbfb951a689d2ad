/*
 * Swaps the sprite on the assigned renderer for the one SpriteManager returns for a key.
 */
using UnityEngine;

[RequireComponent (typeof (SpriteRenderer))]
public class SpriteChange : MonoBehaviour {

    public SpriteRenderer targetSpriteRenderer;

    public void changeSprite (string spriteKey) {
        targetSpriteRenderer.sprite = SpriteManager.instance.getSprite (spriteKey);
    }
}
