/*
 * Holds the static skin table. initialize reads the bundled skin list, merges it with the copy
 * saved under the persistent data path and writes the result back, and later unlocks rewrite that
 * file through saveChanges. skinArray stays null until initialize succeeds, and any error there is
 * only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using ToastPlugin;
using System.IO;
public class SkinLoader {
    private static readonly string SKINSAVE_PATH = Application.persistentDataPath + "/skins.json";
    /// <summary>
    /// JsonUtility needs an object at the top level, so the array is wrapped in this reused holder
    /// before writing.
    /// </summary>
    private static SKINS tempSkins = new SKINS ();
    public static SKIN[] skinArray;
    [System.Serializable]
    public struct SKIN {
        public string name;
        public string type;
        public float amount;
        public string spriteName;
        public int colorIndex;
        public float moveSpeedMod;
        public float rotationSpeedMod;
        public bool isUniformRotation;
    }
    [System.Serializable]
    struct SKINS {
        public SKIN[] skins;
    }
    static TextAsset _skinDef;
    public static void initialize () {
        try {
            _skinDef = Resources.Load<TextAsset> ("skins");
            if (_skinDef == null) {
                throw new System.NullReferenceException ();
            }
            skinArray = JsonUtility.FromJson<SKINS> (_skinDef.text).skins;
            SKIN[] savedData = null;
            if (File.Exists (SKINSAVE_PATH)) {
                savedData = JsonUtility.FromJson<SKINS> (File.ReadAllText (SKINSAVE_PATH)).skins;
            }
            // With no saved file, the selected skin resets to 0 and the bundled list is saved as
            // is. When the bundle has more skins, saved entries overwrite the first ones and the
            // new ones stay: 10 bundled and 8 saved keep bundled entries 8 and 9. Otherwise the
            // saved list replaces the bundle entirely.
            if (savedData == null) {
                Debug.Log ("there is no saved skin , save and move on");
                ObscuredPrefs.SetInt ("SkinIndex", 0);
                saveChanges ();
            } else if (skinArray.Length > savedData.Length) {
                for (var index = 0; index < savedData.Length; index++) {
                    skinArray[index] = savedData[index];
                }
                saveChanges ();
            } else {
                skinArray = savedData;
            }
        } catch (System.Exception e) {
            Debug.LogError (e);
        }
    }

    public static void saveChanges () {
        tempSkins.skins = skinArray;
        File.WriteAllText (SKINSAVE_PATH, JsonUtility.ToJson (tempSkins));
    }

    public static void unlockAdSkin () {
        List<int> adIndex = new List<int> ();
        for (var index = 0; index < skinArray.Length; index++) {
            if (skinArray[index].type == "ads") {
                adIndex.Add (index);
            }
        }
        if (adIndex.Count <= 0) {
            ToastHelper.ShowToast ("Sorry, you have unlocked all available skins", true);
            return;
        }
        // One remaining ad-unlock skin is picked at random, marked unlocked, saved and queued for
        // an achievement notice by its sprite name.
        int si = adIndex[Random.Range (0, adIndex.Count)];
        skinArray[si].type = "unlocked";
        saveChanges ();
        AchievementManager.unlockedAchievementIndex.Enqueue (new KeyValuePair<int, string> (0, skinArray[si].spriteName));
    }
    public static int getAdSkinCount () {
        var ret = 0;
        for (var index = 0; index < skinArray.Length; index++) {
            if (skinArray[index].type == "ads") {
                ret++;
            }
        }
        return ret;
    }
}
