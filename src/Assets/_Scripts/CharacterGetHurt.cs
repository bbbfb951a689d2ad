/*
 * Tracks a character's hit points, starting from the serialized value (1 by default). Damage that
 * brings them to 0 or below freezes the character, heal restores the starting value, and setKiller
 * passes the killer on.
 */
using UnityEngine;

public class CharacterGetHurt : MonoBehaviour, IHurtable {
    [SerializeField] protected float _hp = 1f;
    protected CharacterBehaviour _characterBehaviour;
    float _maxHp;

    protected void Awake () {
        _characterBehaviour = GetComponent<CharacterBehaviour> ();
        _maxHp = _hp;
    }

    public virtual void getHurt (float damage) {
        _hp -= damage;
        if (_hp <= 0) {
            _characterBehaviour.freeze ();
        }
    }

    public void heal () {
        _hp = _maxHp;
    }

    public void setKiller (CharacterBehaviour killer) {
        _characterBehaviour.setKiller (killer);
    }
}
