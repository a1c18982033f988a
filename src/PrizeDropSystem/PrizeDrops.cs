using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace PrizeDropSystem
{
	/// <summary>
	/// The prize drop schedule, read from the Resources text "Data/PrizeDrops", and the current
	/// and next drop picked from it. Neither is ever null: without a drop it is an empty
	/// PrizeDropTime that is never current.
	/// </summary>
	[Serializable]
	public class PrizeDrops
	{
		private const string SCHEDULE_RESOURCE = "Data/PrizeDrops";

		public List<PrizeDropTime> PrizeDropTimes = new List<PrizeDropTime>();

		private static PrizeDrops _instance;
		private static PrizeDropTime _currentPrizeDropTime;
		private static PrizeDropTime _futurePrizeDropTime;

		/// <summary>
		/// The clock of every drop check and timer (UTC).
		/// </summary>
		public static DateTime Now
		{
			get { return DateTime.UtcNow; }
		}

		public static PrizeDrops Instance
		{
			get
			{
				if (_instance == null)
				{
					LoadPrizeDropCurrentAndFuture();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The open drop, or else the one that started last.
		/// </summary>
		public static PrizeDropTime CurrentPrizeDropTime
		{
			get
			{
				if (_currentPrizeDropTime == null)
				{
					LoadPrizeDropCurrentAndFuture();
				}
				return _currentPrizeDropTime;
			}
		}

		/// <summary>
		/// The next drop to start.
		/// </summary>
		public static PrizeDropTime FuturePrizeDropTime
		{
			get
			{
				if (_futurePrizeDropTime == null)
				{
					LoadPrizeDropCurrentAndFuture();
				}
				return _futurePrizeDropTime;
			}
		}

		/// <summary>
		/// Reads the schedule again and picks the current and the next drop at this moment.
		/// </summary>
		public static void LoadPrizeDropCurrentAndFuture()
		{
			_instance = ReadSchedule();
			DateTime now = Now;
			List<PrizeDropTime> drops = _instance.PrizeDropTimes;

			_currentPrizeDropTime = drops.FirstOrDefault(drop => drop.IsCurrent)
				?? drops.Where(drop => drop.StartDate <= now).OrderByDescending(drop => drop.StartDate).FirstOrDefault()
				?? new PrizeDropTime();

			_futurePrizeDropTime = drops.Where(drop => drop.StartDate > now).OrderBy(drop => drop.StartDate).FirstOrDefault()
				?? new PrizeDropTime();
		}

		/// <summary>
		/// Writes the time left to target as "DD : HH : MM : SS" at every whole second, then calls
		/// onFinished once when target is reached (at once if it has passed).
		/// </summary>
		public static IEnumerator UpdateTimer(Text label, DateTime target, Action onFinished)
		{
			while (true)
			{
				TimeSpan left = target - Now;
				if (left <= TimeSpan.Zero)
				{
					label.text = FormatTimeLeft(TimeSpan.Zero);
					if (onFinished != null)
					{
						onFinished();
					}
					yield break;
				}

				label.text = FormatTimeLeft(left);

				double toNextSecond = left.TotalSeconds - Math.Floor(left.TotalSeconds);
				yield return new WaitForSecondsRealtime(toNextSecond > 0 ? (float)toNextSecond : 1f);
			}
		}

		/// <summary>
		/// The Enter label for a player who has not entered the current drop.
		/// </summary>
		public string GetButtonText()
		{
			PrizeDropTime current = CurrentPrizeDropTime;
			if (current.IsCurrent)
			{
				return current.HaveEnoughtIntelCollected ? "ENTER" : string.Format("COLLECT {0:N0} INTEL", current.AmountOfIntelToCollect);
			}
			return FuturePrizeDropTime.WillStartInFuture() ? "COMING SOON" : "NO PRIZE DROP";
		}

		private static string FormatTimeLeft(TimeSpan left)
		{
			return string.Format("{0:00} : {1:00} : {2:00} : {3:00}", (int)left.TotalDays, left.Hours, left.Minutes, left.Seconds);
		}

		private static PrizeDrops ReadSchedule()
		{
			TextAsset schedule = Resources.Load<TextAsset>(SCHEDULE_RESOURCE);
			PrizeDrops drops = schedule != null ? JsonUtility.FromJson<PrizeDrops>(schedule.text) : null;
			if (drops == null)
			{
				Debug.LogWarningFormat("No prize drop schedule in Resources \"{0}\"", SCHEDULE_RESOURCE);
				drops = new PrizeDrops();
			}
			if (drops.PrizeDropTimes == null)
			{
				drops.PrizeDropTimes = new List<PrizeDropTime>();
			}
			return drops;
		}
	}
}
