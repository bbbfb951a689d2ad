/*
 * Runs the no-ads purchase panel. showSelf fades the background in and pops the panel and shine,
 * while the no-thanks button or a purchase plays the reverse and deactivates the object.
 * onPurchase validates the store receipt before turning ads off and saving that choice, and once
 * ads are off the object deactivates whenever it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
public class BoosterPackButtonActions : MonoBehaviour {
	RectTransform _background;
	RectTransform _panel;
	GameObject _shiny;
	Button _buy;
	Button _noThanks;
    GameObject _noAds;
    GameObject _blocky;
    // Use this for initialization
    void Awake () {
        // Deactivating does not stop Awake, so the references below are still cached.
        if (AdManager.isNoAds) {
            this.gameObject.SetActive (false);
        }
		_background = this.GetComponent<RectTransform> ();
		_shiny = transform.Find("Shiny").gameObject; 
		_panel = transform.Find ("Panel").GetComponent<RectTransform> ();
		_buy = _panel.Find ("BuyButton").GetComponent<Button> ();
		_noThanks = _panel.Find ("NoThanksBtn").GetComponent<Button> ();
		_noAds = GameObject.Find ("NoAds");
        _blocky = transform.Find ("Blocky").gameObject;
        // These are the start values for the show tweens: a clear background, the panel at 0.2
        // scale and the shine at zero.
        _background.GetComponent<RawImage> ().color = Color.clear;
		_panel.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		_shiny.transform.localScale = Vector3.zero;
	}

	// Use this for initialization
	void Start () {
		// Start runs once, so this hides the panel after setup and later showSelf calls reopen it.
		gameObject.SetActive (false);
		_noThanks.onClick.AddListener (hideSelf);
    }
    public void onPurchase (Product e) {
        print ("buying Booster Pack");
        var isValidTransaction = true;
        var validator = new CrossPlatformValidator (GooglePlayTangle.Data (), AppleTangle.Data (), Application.identifier);
        try {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate (e.receipt);
            Debug.Log ("Receipt is valid. Contents:");
        } catch (IAPSecurityException) {
            Debug.Log ("Invalid receipt, not unlocking content");
            isValidTransaction = false;
        }
        if (isValidTransaction) {
            unsetBlocky ();
            AdManager.showBanner (false);
            AdManager.isNoAds = true;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool ("no_ads", true);
            FacebookManager.instance.LogPurchaseEvent ("Booster Pack", 3.99);
        }
        if (gameObject.activeSelf) {
            _noAds.GetComponent<NoAdsButtonAction> ().hideAll ();
            hideSelf ();
        }
    }

    public void setBlocky () {
        _blocky.gameObject.SetActive (true);
    }

    public void unsetBlocky () {
        _blocky.gameObject.SetActive (false);
    }

    public void showSelf () {
        gameObject.SetActive (true);
        _background.LeanAlpha (1, 0.2f).setRecursive (false).setEaseOutCubic ();
        LeanTween.scale (_panel.gameObject, Vector3.one, 0.2f).setEaseOutCubic ();
        LeanTween.scale (_shiny, Vector3.one, 0.2f).setEaseOutCubic ().setDelay (0.12f);
        _blocky.SetActive (false);
    }

    void hideSelf () {
        // A hide is ignored while the panel is still tweening, such as in the middle of showing.
        // The panel shrinks from 0.1s to 0.3s and the background fade ends at 0.299s, just before
        // killSelf.
        if (LeanTween.isTweening (_panel.gameObject)) return;
        _background.LeanAlpha (0f, 0.299f).setRecursive (false).setEaseOutCubic ();
        LeanTween.scale (_shiny, Vector3.zero, 0.2f).setEaseOutCubic ();
        LeanTween.scale (_panel.gameObject, Vector3.zero, 0.2f).setEaseOutCubic ().setDelay (0.1f).setOnComplete (killSelf);
    }

    void killSelf () {
        gameObject.SetActive (false);
    }

    void OnEnable () {
        if (AdManager.isNoAds) {
            this.gameObject.SetActive (false);
        }
    }

}
