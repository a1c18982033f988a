/*
 * Holds named float statistics for one minigame key in a serializable list that JsonUtility can
 * store. UpdateStats looks up a record by key and either combines the new value according to
 * StatType or appends a new record. ToString prints one record per line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace StatGathering.Helpers
{
	[Serializable]
	public class MinigameStat
	{
		public string MinigameKey;
		public List<StatRecord> StatList;

		public MinigameStat ( string minigameKey )
		{
			MinigameKey = minigameKey;
			StatList = new List<StatRecord> ();
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();
			if (StatList.Count > 0)
			{
				for (int i = 0; i < StatList.Count; i++)
				{
					sb.AppendLine (StatList [i].ToString ());
				}
			}
			else
			{
				sb.Append ("There is no stats to show for this minigame");
			}

			return sb.ToString ();
		}


		/// <summary>
		/// This should be called every time a value change happen
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="type">Type.</param>
		public void UpdateStats ( string key, float value, StatType type )
		{

			// The first value for a key is stored as is, whatever the type; for example, GetLower
			// with 7 on a new key starts it at 7.
			var statFound = FindStat (key);
			if (statFound != null)
			{
				// With a stored 5 and a value of 3, Increase gives 8, GetGreater keeps 5 and
				// GetLower gives 3; any other StatType leaves 5.
				switch (type)
				{
					case StatType.Increase:
					statFound.Value += value;
					break;
					case StatType.GetGreater:
					statFound.Value = Mathf.Max (statFound.Value, value);
					break;
					case StatType.GetLower:
					statFound.Value = Mathf.Min (statFound.Value, value);
					break;
				}
			}
			else
			{
				StatList.Add (new StatRecord (key, value));
			}
		}

		/// <summary>
		/// Find a Stat Record in the List by key
		/// </summary>
		/// <returns>The stat.</returns>
		/// <param name="key">Key.</param>
		private StatRecord FindStat ( string key )
		{
			if (StatList.Count > 0)
			{
				for (int i = 0; i < StatList.Count; i++)
				{
					// Keys are compared with case-sensitive string equality, and the first match
					// is returned.
					if (StatList [i].StatKey == key)
					{
						return StatList [i];
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Stat record.
	/// </summary>
	[Serializable]
	public class StatRecord
	{
		public string StatKey;
		public float Value;

		public StatRecord ( string key, float value )
		{
			StatKey = key;
			Value = value;
		}

		public override string ToString ()
		{
			return string.Format ("{0} {1}", StatKey, Value);
		}
	}
}
