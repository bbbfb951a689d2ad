/// <summary>
/// Something that takes damage and can be told who dealt it.
/// </summary>
public interface IHurtable {
    void setKiller (CharacterBehaviour killer);
    void getHurt (float damage);
}
