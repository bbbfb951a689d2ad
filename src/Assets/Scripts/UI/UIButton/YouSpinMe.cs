// Missing game class, written from its callers: the spin panel of the double-coin reward.
using UnityEngine;

namespace SPIN {
    public class YouSpinMe : MonoBehaviour {
        public void showSelf () {
            gameObject.SetActive (true);
            int roundCoins = CurrencyManager.coinsEaredThisRound;
            CurrencyManager.addCurrency (roundCoins);
        }
    }
}
