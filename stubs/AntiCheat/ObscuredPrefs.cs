// Replacement for Code Stage Anti-Cheat Toolkit's ObscuredPrefs (written from the game's calls): stored through PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {
    public static class ObscuredPrefs {
        public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static bool GetBool(string key, bool defaultValue) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static void Save() => PlayerPrefs.Save();
    }
}
