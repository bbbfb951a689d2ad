/*
 * hideAll hides only this button's own GameObject.
 */
using UnityEngine;

public class NoAdsButtonAction : MonoBehaviour {
    public void hideAll () {
        gameObject.SetActive (false);
    }
}
