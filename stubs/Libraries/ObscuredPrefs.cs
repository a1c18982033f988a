// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs (Anti-Cheat Toolkit): the same
// get/set calls, kept through UnityEngine.PlayerPrefs under keys of their own (the real one stores
// encrypted keys, so they never meet plain PlayerPrefs keys). DeleteAll clears all PlayerPrefs, as the
// real one does.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string KeyPrefix = "ObscuredPrefs:";

        private static string Stored(string key)
        {
            return KeyPrefix + key;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(Stored(key), defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(Stored(key), value);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(Stored(key), defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(Stored(key), value ? 1 : 0);
        }

        /// <summary>The stored text, or defaultValue ("" unless given) when the key is absent.</summary>
        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(Stored(key), defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(Stored(key), value);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
