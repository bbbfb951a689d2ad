/*
 * Subtracts the damage and freezes the character once hp reaches zero.
 */
using UnityEngine;

public class PlayerGetHurt : CharacterGetHurt {
    public override void getHurt (float damage) {
        _hp -= damage;
        if (_hp <= 0) {
            _characterBehaviour.freeze ();
        }
    }
}
