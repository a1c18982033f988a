using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using Profile;

namespace PrizeDropSystem
{
	/// <summary>
	/// One prize drop from the schedule: its number, its window (UTC, e.g. "2027-03-01T12:00:00Z")
	/// and the intel a player needs to enter. A drop with no dates is never current.
	/// </summary>
	[Serializable]
	public class PrizeDropTime
	{
		private const string ENTERED_PREFS_FORMAT = "PrizeDrop_Entered_{0}";

		public int Number;
		public string Start;
		public string End;
		public float AmountOfIntelToCollect;

		public DateTime StartDate
		{
			get { return ParseDate(Start); }
		}

		public DateTime EndDate
		{
			get { return ParseDate(End); }
		}

		/// <summary>
		/// Open now: started, and not yet ended. Uses the same clock as PrizeDrops.UpdateTimer.
		/// </summary>
		public bool IsCurrent
		{
			get
			{
				DateTime now = PrizeDrops.Now;
				return StartDate <= now && now < EndDate;
			}
		}

		public bool WillStartInFuture()
		{
			return StartDate > PrizeDrops.Now;
		}

		public bool HaveEnoughtIntelCollected
		{
			get { return Singleton<ProfileLevel>.Instance.GetExperience() >= AmountOfIntelToCollect; }
		}

		/// <summary>
		/// Whether this device has sent an entry for this drop, as recorded by
		/// MarkPlayerAsOneWhoSendPrizeDropEntry.
		/// </summary>
		public bool LocalCheckIfPlayerEnteredPrizeDrop()
		{
			return ObscuredPrefs.GetBool(string.Format(ENTERED_PREFS_FORMAT, Number), false);
		}

		public void MarkPlayerAsOneWhoSendPrizeDropEntry()
		{
			ObscuredPrefs.SetBool(string.Format(ENTERED_PREFS_FORMAT, Number), true);
			ObscuredPrefs.Save();
		}

		private static DateTime ParseDate(string date)
		{
			if (string.IsNullOrEmpty(date))
			{
				return DateTime.MinValue;
			}
			return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		}
	}
}
