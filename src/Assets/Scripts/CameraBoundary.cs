/*
 * Keeps an orthographic camera over a background centred on the origin. setBoundariesForCam, which
 * runs at Start, turns the shared camera and background half size into _maxX and _maxY.
 * clampToBoundary clamps a position into that box and moves the camera when asked.
 */
using UnityEngine;

public class CameraBoundary : MonoBehaviour {
    public static Camera mainCam;
    public static float halfBgWidth;
    public static float halfBgHeight;

    // how far the camera centre may go from the origin
    float _maxX;
    float _maxY;

    void Awake () {
        mainCam = GetComponent<Camera> ();
    }

    void Start () {
        setBoundariesForCam ();
    }

    public static void setBackgroundSize (float width, float height) {
        halfBgWidth = width * 0.5f;
        halfBgHeight = height * 0.5f;
    }

    public static Vector2 getHalfBackgroundSize () {
        return new Vector2 (halfBgWidth, halfBgHeight);
    }

    /// <summary>
    /// Example: size 45 on a 1080 × 1920 screen with a 180 × 180 background gives a half width of
    /// 25.3 and limits of 64.7 and 45. With no background set, both limits are 0.
    /// </summary>
    public void setBoundariesForCam () {
        float halfHeight = mainCam.orthographicSize;
        float halfWidth = halfHeight * Screen.width / (float) Screen.height;
        _maxX = Mathf.Max (halfBgWidth - halfWidth, 0f);
        _maxY = Mathf.Max (halfBgHeight - halfHeight, 0f);
    }

    public void clampToBoundary (ref Vector3 pos, bool apply) {
        pos.x = Mathf.Clamp (pos.x, -_maxX, _maxX);
        pos.y = Mathf.Clamp (pos.y, -_maxY, _maxY);
        if (apply) {
            transform.position = pos;
        }
    }
}
