/*
 * Shows up to two stat lines for a skin, one for move speed and one for planet speed. A line whose
 * modifier is 1 is hidden, and the whole panel is hidden when neither line shows.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkinDesc : MonoBehaviour {

    Text _descOne;
    Text _descTwo;
    Vector3 _origOne;
    Vector3 _origTwo;

    RectTransform _rtOne;
    RectTransform _rtTwo;

    void Awake () {
        _descOne = transform.Find ("DescOne").GetComponent<Text> ();
        _descTwo = transform.Find ("DescTwo").GetComponent<Text> ();
        _rtOne = _descOne.GetComponent<RectTransform> ();
        _rtTwo = _descTwo.GetComponent<RectTransform> ();

        _origOne = _rtOne.anchoredPosition;
        _origTwo = _rtTwo.anchoredPosition;
    }

    public void setDesc (SkinLoader.SKIN skinData) {
        // count records which lines show: 1 for move speed only, 2 for planet speed only, 3 for
        // both. A lone line is moved to y 0 at the first line's x, while two lines keep their
        // original spots.
        var count = 0;
        _rtOne.anchoredPosition = _origOne;
        _rtTwo.anchoredPosition = _origTwo;

        if (Mathf.Abs (1 - skinData.moveSpeedMod) > float.Epsilon) {
            _descOne.gameObject.SetActive (true);
            // The modifier becomes a percentage over 100, so 1.2 gives 20.
            _descOne.text = string.Format ("Move speed +{0:#0.}%", (skinData.moveSpeedMod * 100) - 100);
            count++;
        } else {
            _descOne.gameObject.SetActive (false);

        }

        if (Mathf.Abs (1 - skinData.rotationSpeedMod) > float.Epsilon) {
            _descTwo.gameObject.SetActive (true);
            _descTwo.text = string.Format ("Planet speed: +{0:#0.}%", (skinData.rotationSpeedMod * 100) - 100);
            count += 2;
        } else {
            _descTwo.gameObject.SetActive (false);
        }

        if (count == 1) {
            _rtOne.anchoredPosition = new Vector3 (_origOne.x, 0, _origOne.z);
        } else if (count == 2) {
            _rtTwo.anchoredPosition = new Vector3 (_origOne.x, 0, _origOne.z);
        }

        gameObject.SetActive (count > 0);
    }
}
