// Missing game interface, written from its callers.
public interface IHurtable {
    void setKiller (CharacterBehaviour killer);
    void getHurt (float damage);
}
