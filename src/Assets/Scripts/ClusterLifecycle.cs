/*
 * An empty component that DebrisCluster templates carry and that debris pieces can reference.
 */
using UnityEngine;

public class ClusterLifecycle : MonoBehaviour {
}
