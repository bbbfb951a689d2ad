/*
 * Reports whether a planet's depth is still below its maximum depth.
 */
using UnityEngine;

public class PlanetDepth : MonoBehaviour {
    public int depth;
    public int maxDepth = 2;

    public bool isEvolvable () {
        return depth < maxDepth;
    }
}
