/*
 * Sets this object's Image fill amount, which Unity clamps to the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillDebrisRadial : MonoBehaviour {
    Image _image;

    void Awake () {
        _image = GetComponent<Image> ();
    }

    public void setProgress (float progress) {
        _image.fillAmount = progress;
    }
}
