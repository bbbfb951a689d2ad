/*
 * Holds a parallax speed and the object's starting position, captured in Awake.
 */
using UnityEngine;

public class ParallaxSpeed : MonoBehaviour {
    public float parallaxSpeed;
    [HideInInspector] public Vector3 origin;

    void Awake () {
        origin = transform.position;
    }
}
