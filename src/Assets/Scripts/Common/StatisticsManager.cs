/*
 * Turns character deaths, coin gains and debris attraction into running totals in ObscuredPrefs
 * and into achievement progress. initialize only adds handlers, so calling it twice would count
 * each event twice.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class StatisticsManager {

	public static void initialize() {
		CharacterBehaviour.onDeathNotify 
		+= trackPlayerKills;
		CurrencyManager.onCoinEarned 
		+= trackCoinsEarned;
		PlayerBehaviour.onAttract
		+= trackDebrisCollected;
	}

	static void trackPlayerKills(CharacterBehaviour cb) {
		// The first death after a LOAD advances achievement 7 whatever character died, because the
		// flag is cleared before the player check.
		if (AchievementManager.isFirstBlood) {
			AchievementManager.progressAchievement(7, 1, true);
		}
		AchievementManager.isFirstBlood = false;

		if (cb.isPlayer) return;

		if ( AchievementManager.revengeTarget != null  && cb == AchievementManager.revengeTarget )
		{
			AchievementManager.progressAchievement(5, 1, true);
		}

		// Only non-player deaths reach the persistent kill count.
		int killCount = 	ObscuredPrefs.GetInt("Kill Count",0);
							killCount += 1;
		ObscuredPrefs.SetInt("Kill Count",killCount);

	

	}

	static void trackCoinsEarned(int coinAmount) {
		int coin = 	ObscuredPrefs.GetInt("Total Coin",0);
						coin +=  coinAmount;
		ObscuredPrefs.SetInt("Total Coin",coin);
	}

	static void trackDebrisCollected() {
		int totalDebrisCollected = ObscuredPrefs.GetInt("Total Debris Collected", 0);
		totalDebrisCollected += 1;
		ObscuredPrefs.SetInt("Total Debris Collected", totalDebrisCollected);

		// Progress is set to the lifetime total rather than incremented; for example, a total of
		// 150 meets a count of 100 and unlocks.
		AchievementManager.progressAchievement(8,totalDebrisCollected, false);
	}


}
