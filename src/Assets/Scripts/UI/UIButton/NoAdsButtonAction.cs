// Missing game class, written from its callers: the no-ads button.
using UnityEngine;

public class NoAdsButtonAction : MonoBehaviour {
    public void hideAll () {
        gameObject.SetActive (false);
    }
}
