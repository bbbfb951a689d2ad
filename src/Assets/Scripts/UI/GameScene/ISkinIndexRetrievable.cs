// Missing game interface, written from its callers.
public interface ISkinIndexRetrievable {
    int getSkinIndex ();
}
