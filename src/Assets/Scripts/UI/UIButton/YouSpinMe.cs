/*
 * Each showSelf call shows the panel and adds this round's coins through
 * CurrencyManager.addCurrency.
 */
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
