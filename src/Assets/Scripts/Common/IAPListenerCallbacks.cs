/*
 * Handles codeless Unity IAP. Once the codeless store listener has initialized, it restores
 * transactions on Apple platforms. On each completed purchase it validates the receipt locally,
 * and if the receipt passes it switches ads off and persists that choice. The product itself is
 * not inspected, so any validated purchase turns ads off.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Collections;

public class IAPListenerCallbacks : MonoBehaviour {

    void Awake() {
        DontDestroyOnLoad(gameObject);
        GetComponent<IAPListener>().onPurchaseComplete.AddListener(onPurchaseComplete);
    }

    void Start()
    {
        StartCoroutine(autoRestoreUponInitialization());
    }

    IEnumerator autoRestoreUponInitialization()
    {
        // This checks each frame until the codeless listener reports initialization, because the
        // extension provider is needed for restoring.
        yield return new WaitUntil(()=>CodelessIAPStoreListener.initializationComplete);

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.tvOS)
        {          
            // Restore runs only on Apple platforms, and the callback logs only success.
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((b) => {
                if (b) {
                    Debug.Log("Auto Restore Successful");
                }
            });
        }
        else
        {
            Debug.LogWarning(Application.platform.ToString() + " is not a supported platform for the Codeless IAP restore button");
        }
    }

    void onPurchaseComplete(Product e) {
        print("restoring Booster Pack");
        bool validPurchase = true;
    
		// The validator checks the receipt against the bundled store key data and this app's
		// identifier.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try {
			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			var result = validator.Validate(e.receipt);
			Debug.Log("Receipt is valid. Contents:");
		} catch (IAPSecurityException) {
			Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
		}

        if (validPurchase)
        {
            AdManager.showBanner(false);
            AdManager.isNoAds = true;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("no_ads", true);
            
            // The NoAds object is looked up by name and skipped when the current scene lacks it.
            var noAds = GameObject.Find("NoAds");
            if (noAds != null)
            {
                noAds.GetComponent<NoAdsButtonAction>().hideAll();
            }
        }
    }
}
