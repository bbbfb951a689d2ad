// Missing game class, written from its callers: marks the debris cluster prefab.
using UnityEngine;

public class ClusterLifecycle : MonoBehaviour {
}
