/*
 * Lets a debris piece remember the cluster it belongs to.
 */
using UnityEngine;

public class DebrisBehaviour : MonoBehaviour {
    ClusterLifecycle _cluster;

    public void setCluster (ClusterLifecycle cluster) {
        _cluster = cluster;
    }
}
