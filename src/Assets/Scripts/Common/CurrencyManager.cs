/*
 * Tracks the coin balance and rank and persists both through ObscuredPrefs. Coins arrive through
 * addCurrency, including one per non-player death via the death event. When the balance passes the
 * current goal, the surplus carries over and the rank goes up. The rank setter recomputes the goal
 * and advances a rank achievement, and initialize goes through that setter, so AchievementManager
 * must be initialized first.
 */
using UnityEngine;
using System;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;

public static class CurrencyManager {

    private static bool _isRankUp = false;

    public static bool isRankUp {
        get {
            return _isRankUp;
        }
        set {
            _isRankUp = value;
        }
    }

    private static int _rank = -1;
    public static int rank { 
        get { return _rank; } 
        private set { 
            _rank = value;
            ObscuredPrefs.SetInt("rankkk", value);
            // The goal grows by 40 per rank plus 50 per full group of three ranks: rank 0 gives
            // 75, rank 2 gives 155, and rank 3 gives 75 + 120 + 50 = 245.
            goal = 75 + value * 40 + (value / 3) * 50;
            ObscuredPrefs.SetInt("rankProgressGoal", goal);

            int r = _rank / 3;
            if (r > 0) {
                // Every rank from 3 up advances one of achievements 12 to 15 by one: ranks 3–5 go
                // to 12, 6–8 to 13, 9–11 to 14, and 12 or higher to 15.
                var index = 12 + r - 1;
                index = Mathf.Min(index, 15);
                AchievementManager.progressAchievement(index, 1, true);
            }
        } 
    }
    public static int goal = 0;
    
    public static int coin = 0;
    public static int coinsEaredThisRound = 0;

    
    public static Action<int> onCoinEarned;
    public static Action<int> onCoinChanged;
    
    public static bool isReadyToAdvance = false;

    public static void initialize() {

        coin = ObscuredPrefs.GetInt("gameCurrency", 0);

        rank = ObscuredPrefs.GetInt("rankkk", 0);
        // The stored goal overrides the value that the rank setter just derived.
        goal = ObscuredPrefs.GetInt("rankProgressGoal",0);

        GameManager.addGameStateListener(
            resetOnEveryGame, 
            state => state == AppConst.GAMESTATE.LOAD
        );

        CharacterBehaviour.onDeathNotify 
        += addCurrencyIfPlayer;
    }
    
    /// <summary>
    /// Each non-player death earns one coin, or two while doubleExp is active.
    /// </summary>
    static void addCurrencyIfPlayer(CharacterBehaviour c) {
        if (!c.isPlayer ) {
            addCurrency(1);
        }
    }

    public static bool addCurrency(int amount) {

        // Doubling happens before the events fire, so listeners and the round total see the
        // doubled amount.
        if (ItemActivator.isActive("doubleExp")) {
            amount *= 2;
        }
            
        if (amount > 0 && onCoinEarned != null ) {
            onCoinEarned(amount);
        }

        coin += amount;
        coinsEaredThisRound += amount;
        ObscuredPrefs.SetInt("gameCurrency",coin);

        if (onCoinChanged != null) {
            onCoinChanged(coin);
        }
        

        // The check is strictly greater, and it allows at most one rank per call. With goal 75 and
        // coin 70, adding 10 gives 80, then coin 5 at rank 1 with goal 115; onCoinChanged has
        // already reported 80.
        if (coin > goal ) {

            isReadyToAdvance = true;
            coin -= goal;
            ObscuredPrefs.SetInt("gameCurrency",coin);
            rank ++;
            return true;
        }

        return false;
    }


    public static float getProgressInNumber()
    {
        if (coin <= 0 &&  goal <= 0) return 0f;
        return (float)coin / goal;
    }


    public static string getRankKey() {
        // Ranks beyond the key table reuse its last key.
        return AppConst.RANKS.KEYS[Mathf.Min(rank, AppConst.RANKS.KEYS.Length - 1)];
    }

    public static string getPrevRankKey() {
        return AppConst.RANKS.KEYS[Mathf.Min(Mathf.Max(0,rank-1), AppConst.RANKS.KEYS.Length - 1)];
    }

    public static void resetOnEveryGame(AppConst.GAMESTATE state) {

        coinsEaredThisRound = 0;
    }
    
}
