/*
 * Keeps achievement progress in a static array that is built from a bundled JSON definition asset
 * and merged with a JSON save file under the persistent data path. initialize must run before any
 * other call, and GameManager must already exist. It loads the definitions, adopts or merges saved
 * progress, then listens for the LOAD state to clear per-game values. progressAchievement updates
 * a counter and rewrites the save file on every call. When progress reaches the count, it unlocks
 * the matching achievement-type skin in SkinLoader.
 */
using UnityEngine;
using UniRx;
using System.IO;
using System;
using System.Collections.Generic;
using System.Collections;

public static class AchievementManager {
	static TextAsset _achievementDef;

    [Serializable]
	private struct ACHIEVEMENTS {
		public Achievement[] achievementArray;
	}

	/// <summary>
	/// This is a wrapper so that JsonUtility, which cannot handle a bare top-level array, can read
	/// and write the array as a field; saveChanges reuses this one instance.
	/// </summary>
	static ACHIEVEMENTS tempAchievement = new ACHIEVEMENTS();
	[Serializable]
	public struct Achievement
	{
		public string description;
		public int count;
		public int progress;
		public bool isLocked;
	}

	public static Achievement[] achievements;
	
	public static bool isFirstBlood = true;
	public static CharacterBehaviour revengeTarget = null;
	static readonly string ACHIEVEMENT_PATH = Application.persistentDataPath + "/achievements.json";

	/// <summary>
	/// Each skin unlock adds one pair of achievement index and sprite name; this class only
	/// enqueues.
	/// </summary>
	public static Queue<KeyValuePair<int,string>> unlockedAchievementIndex = new Queue<KeyValuePair<int, string>>();

	public static void initialize() {
		
		try {
			_achievementDef = Resources.Load<TextAsset>("achievements");

			if (_achievementDef == null)
			{
				throw new NullReferenceException();
			}
			achievements = JsonUtility.FromJson<ACHIEVEMENTS>(_achievementDef.text).achievementArray;


			Achievement[] savedAchievement  = null;

			if (File.Exists(ACHIEVEMENT_PATH))
			{
				savedAchievement = JsonUtility.FromJson<ACHIEVEMENTS>(File.ReadAllText(ACHIEVEMENT_PATH)).achievementArray;
			}

			if (savedAchievement == null) {
				Debug.Log("there is no saved achievement , save and move on");
                		
                // On a first run with no save, the stored skin selection is reset to 0 before the
                // definitions are written out as the initial save.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SkinIndex", 0);

				saveChanges();
			}
			// In case new achievements were implemented
			else if (achievements.Length > savedAchievement.Length) {
				// Saved entries overwrite definitions by position, so new definitions must be
				// appended at the end; with 10 saved and 12 defined, entries 10 and 11 keep their
				// fresh definition values.
				for( int i = 0; i < savedAchievement.Length; i++) {
					achievements[i] = savedAchievement[i];
				}
				saveChanges();
			} 
			else {
				// When the save has as many entries as the definitions or more, it replaces them
				// outright, descriptions included.
				achievements = savedAchievement;
			} 
		}
		catch(Exception e) {
			// Errors are only logged, so achievements may stay null; the LOAD listener below is
			// registered either way.
			Debug.LogError(e);
		}

		GameManager.addGameStateListener(
			a => resetSingleGameProgresses(a), 
			state => state == AppConst.GAMESTATE.LOAD 
		);
	}

	/// <summary>
	/// Runs on every LOAD state and clears achievement 9's unfinished progress. It also resets the
	/// first-death and revenge-target values that StatisticsManager reads.
	/// </summary>
	static void resetSingleGameProgresses(AppConst.GAMESTATE a) {
		resetProgress(9);

		isFirstBlood = true;
		revengeTarget = null;
	}
	
	public static void saveChanges() {
		tempAchievement.achievementArray = achievements;
		File.WriteAllText(ACHIEVEMENT_PATH,JsonUtility.ToJson(tempAchievement,false));	
	}
	
	public static void progressAchievement(int achievementIndex,int amount = 1,bool isIncreament = true) {
		if (isUnlocked(achievementIndex)) return;

		if (isIncreament) {
			achievements[achievementIndex].progress += amount;
		} else {
			achievements[achievementIndex].progress = amount;
		}
		

		if (achievements[achievementIndex].progress >= achievements[achievementIndex].count) {	
			unlockAchevement(achievementIndex);
		}

		saveChanges();
	}
	
	/// <summary>
	/// Completion means progress &gt;= count, so an entry whose count is 0 is unlocked from the
	/// start and is never progressed.
	/// </summary>
	public static bool isUnlocked(int achievementIndex) {
		return (achievements[achievementIndex].progress >= achievements[achievementIndex].count);
	}

	public static void resetProgress(int achievementIndex) {
		// Completed achievements keep their progress; only unfinished ones go back to zero.
		if (achievements[achievementIndex].progress >= achievements[achievementIndex].count) return;
		achievements[achievementIndex].progress = 0;
		saveChanges();
	}

	static void unlockAchevement(int index) {
		for (int i = 0 ; i < SkinLoader.skinArray.Length; i++) {
			// Matches the first skin whose type is "achievement" and whose amount equals the
			// index. Retyping it to "unlocked" means a later unlock of the same index finds no
			// match and only logs.
			if (string.Compare(SkinLoader.skinArray[i].type ,"achievement",System.StringComparison.Ordinal) == 0 && (int) SkinLoader.skinArray[i].amount == index) {
				
				SkinLoader.skinArray[i].type = "unlocked";

				
				SkinLoader.saveChanges();

				FacebookManager.instance.LogEvent("Skin Unlocked",1);
				unlockedAchievementIndex.Enqueue(new KeyValuePair<int,string>(index, SkinLoader.skinArray[i].spriteName));
				
				return;
			}
		}

		Debug.Log("Either achievement is missing or is already unlocked: ");
	}


}
