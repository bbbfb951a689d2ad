/// <summary>
/// Implemented by anything that can report a skin index.
/// </summary>
public interface ISkinIndexRetrievable {
    int getSkinIndex ();
}
