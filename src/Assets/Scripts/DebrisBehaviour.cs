// Missing game class, written from its callers: remembers the cluster a debris was spawned in.
using UnityEngine;

public class DebrisBehaviour : MonoBehaviour {
    ClusterLifecycle _cluster;

    public void setCluster (ClusterLifecycle cluster) {
        _cluster = cluster;
    }
}
