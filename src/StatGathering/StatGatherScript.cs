/*
 * Keeps all minigame statistics in one lazily created static instance, loaded as JSON from
 * ObscuredPrefs on first use. The update methods find or create a MinigameStat by key and pass the
 * value on. Changes stay in memory until SaveJson writes the whole instance back, either when
 * called directly or through saveAfter.
 */
using System;
using System.Collections.Generic;
using StatGathering.Helpers;
using UnityEngine;


namespace StatGathering
{

	[Serializable]
	public class StatGatherScript
	{

		private const string UNIVERSAL_STATS_KEY = "Universal";
		private const string PLAYER_PREFS_JSON = "StatGatherScript";
		static StatGatherScript _instance;

		static StatGatherScript instance
		{
			get
			{
				if (_instance == null)
				{
					// Loaded once; later calls work on the in-memory copy.
					_instance = ReadFromPrefs ();
				}
				return _instance;
			}
		}

		public static void SaveJson ()
		{
			string json = JsonUtility.ToJson (instance, true);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString (PLAYER_PREFS_JSON, json);
		}

		private static StatGatherScript ReadFromPrefs ()
		{
			string json = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString (PLAYER_PREFS_JSON);
			// When parsing yields null, an empty instance is used instead.
			var stats = JsonUtility.FromJson<StatGatherScript> (json);
			if (stats == null)
			{
				return new StatGatherScript ();
			}
			return stats;
		}

		/// <summary>
		/// Public so JsonUtility serializes it. The update methods add an entry only when Find
		/// returns none, so each key appears once.
		/// </summary>
		public List<MinigameStat> ListOfStats;

		public StatGatherScript ()
		{
			ListOfStats = new List<MinigameStat> ();
		}

		public static void UpdateUniversalStats ( string key, float value, StatType type, bool saveAfter = false )
		{
			// Universal stats are an ordinary entry under the key "Universal", so a minigame using
			// that key would share them.
			var stats = instance.Find (UNIVERSAL_STATS_KEY);
			if (stats==null)
			{
				stats = new MinigameStat (UNIVERSAL_STATS_KEY);
				instance.ListOfStats.Add (stats);
			}
			stats.UpdateStats (key, value, type);

			if (saveAfter)
				SaveJson ();
		}

		public static void UpdateStat ( string minigameKey, string key, float value, StatType type, bool saveAfter = false )
		{
			var localStats = instance.Find (minigameKey);
			if (localStats==null)
			{
				localStats = new MinigameStat (minigameKey);
				instance.ListOfStats.Add (localStats);
			}
			localStats.UpdateStats (key, value, type);
			if (saveAfter)
				SaveJson ();
		}


		public static MinigameStat GetMinigameStat ( string minigameType )
		{
			// Returns null for a minigame with no recorded stats.
			return instance.Find (minigameType);
		}

		public static string GetStringForMinigame ( string minigameKey )
		{
			var stats = instance.Find (minigameKey);
			if (stats != null)
				return stats.ToString ();
			return "You must play atleast once before you can see stats";
		}

		MinigameStat Find ( string key )
		{
			if (ListOfStats.Count > 0)
			{
				for (int i = 0; i < ListOfStats.Count; i++)
				{
					if (ListOfStats [i].MinigameKey == key)
					{
						return ListOfStats [i];
					}
				}
			}
			return null;
		}
	}

}
