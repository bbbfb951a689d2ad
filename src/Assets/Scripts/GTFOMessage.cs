/*
 * Blinks this object's UI graphic. Start hides the object, and playGTFO restarts a single endless
 * loop that flips alpha between 1 and 0 every 0.25 seconds until the object is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GTFOMessage : MonoBehaviour {
    Graphic _graphic;

    void Awake () {
        _graphic = GetComponent<Graphic> ();
    }

    void Start () {
        gameObject.SetActive (false);
    }

    public void playGTFO () {
        StopAllCoroutines ();
        StartCoroutine (blink ());
    }

    IEnumerator blink () {
        var color = _graphic.color;
        for (int i = 0;; i++) {
            color.a = i % 2 == 0 ? 1f : 0f;
            _graphic.color = color;
            yield return SomeUtils.waitForSeconds (0.25f);
        }
    }
}
