/*
 * Base leaderboard backend built on Unity's Social API. Platform subclasses override the board IDs
 * and platform name, while this class signs in, reports scores and hands out cached ILeaderboard
 * objects keyed by board ID and user scope. A score report raises a static flag until the platform
 * answers, and the loader polls that flag before reading boards. Marking a board as needing update
 * only clears flags; the next get call then swaps in a fresh ILeaderboard for stale entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Leaderboard.Platforms
{
	public abstract class LeaderboardServiceImplementation
	{
		/// <summary>
		/// Static, so one flag covers every backend instance; it is set when a report starts and
		/// cleared in that report's callback.
		/// </summary>
		public static bool IsRecordingScore = false;

		/// <summary>
		/// Dictionary contaning leaderboard caches based in leaderboardID and UserScope. 
		/// </summary>
		private Dictionary<string, LeaderboardCache> _leaderboardCache;

		/// <summary>
		/// The max leaderboard records.
		/// </summary>
		private static int MAX_LEADERBOARD_RECORDS
		{
			get
			{
				// Android requests are capped at 25 rows and other platforms at 99;
				// CommonGetLeaderboard uses this as the count of a range that starts at rank 1.
				if (Application.platform == RuntimePlatform.Android)
				{
					return 25;
				}
				return 99;
			}
		}

		/// <summary>
		/// Subclasses override these; with the defaults, all four boards share the ID "NoID" and
		/// therefore share cache keys.
		/// </summary>
		public virtual string LEADERBOARD_ID_INTEL_SORT
		{
			get
			{
				return "NoID";
			}
		}

		public virtual string LEADERBOARD_ID_CODEBREAKER
		{
			get
			{
				return "NoID";
			}
		}

		public virtual string LEADERBOARD_ID_TRANSMISSION
		{
			get
			{
				return "NoID";
			}
		}

		public virtual string LEADERBOARD_ID_MAPDECODER
		{
			get
			{
				return "NoID";
			}
		}

		public virtual string PlatformName
		{
			get
			{
				return "NoName";
			}
		}

		public virtual void Activate()
		{

		}

		public virtual void SignIn()
		{
			// Only logs the outcome; callers check Social.localUser.authenticated later instead of
			// waiting for this callback.
			Social.localUser.Authenticate(success => { Debug.LogFormat("Successful log in:{0}", success); });
		}

		protected virtual void CommonRecordScore(string leaderboardID, long score)
		{
			// Scores of zero or below are never sent, and when the user is not signed in the score
			// is dropped with a log message rather than kept.
			if (score > 0)
			{
				if (Social.localUser.authenticated)
				{
					ReportScoreThroughSocial(leaderboardID, score);
				}
				else
				{
					Debug.Log("Failed trying to send score");
				}
			}
			else
			{
				Debug.Log("Do not send score with value 0");
			}
		}

		private static void ReportScoreThroughSocial(string leaderboardID, long score)
		{
			Debug.LogFormat("init Logging {1} score to {0}", leaderboardID, score);
			// Set before the request so the loader's wait loop sees it at once; the callback
			// clears it whether or not the report succeeded.
			IsRecordingScore = true;
			Social.ReportScore(score, leaderboardID, success =>
			{
				IsRecordingScore = false;
				Debug.LogFormat("Logging {1} score to {0}; result: {2}", leaderboardID, score, success);
			});
		}

		/// <summary>
		/// Report score to the IntelSort leaderboard.
		/// </summary>
		/// <param name="score"></param>
		public virtual void RecordScoreIntelSort(long score)
		{
			CommonRecordScore(LEADERBOARD_ID_INTEL_SORT, score);
		}

		public virtual void RecordScoreCodebreaker(long score)
		{
			CommonRecordScore(LEADERBOARD_ID_CODEBREAKER, score);
		}

		public virtual void RecordScoreTransmission(long score)
		{
			CommonRecordScore(LEADERBOARD_ID_TRANSMISSION, score);
		}

		public virtual void RecordScoreMapDecoder(long score)
		{
			CommonRecordScore(LEADERBOARD_ID_MAPDECODER, score);
		}

		/// <summary>
		/// Show the leaderboard view.
		/// </summary>
		public virtual void ShowLeaderboardIntelSort()
		{
			Social.ShowLeaderboardUI();
		}

		public virtual void ShowLeaderboardCodebreaker()
		{
			Social.ShowLeaderboardUI();
		}

		public virtual void ShowLeaderboardTransmission()
		{
			Social.ShowLeaderboardUI();
		}

		public virtual void ShowLeaderboardMapDecoder()
		{
			Social.ShowLeaderboardUI();
		}

		public virtual void ShowBasicLeaderboard()
		{
			Social.ShowLeaderboardUI();
		}

		protected LeaderboardCache CommonGetLeaderboard(string leaderboardID, UserScope scope)
		{
			if (_leaderboardCache == null)
			{
				_leaderboardCache = new Dictionary<string, LeaderboardCache>();
			}

			// Combines board ID and scope, e.g. an ID "abc" with UserScope.FriendsOnly gives
			// "abc_FriendsOnly".
			string key = string.Format("{0}_{1}", leaderboardID, scope.ToString());

			if (_leaderboardCache.ContainsKey(key))
			{
				// A stale entry keeps its cache object, flags and timestamp but gets a new,
				// unloaded ILeaderboard with the same settings, so anyone holding the entry sees
				// the replacement.
				if (_leaderboardCache[key].NeedUpdate())
				{
					ILeaderboard leaderboard = Social.CreateLeaderboard();
					leaderboard.id = leaderboardID;
					leaderboard.userScope = scope;
					leaderboard.timeScope = TimeScope.AllTime;
					leaderboard.range = new Range(1, MAX_LEADERBOARD_RECORDS);
					_leaderboardCache[key].Leaderboard = leaderboard;
				}

				return _leaderboardCache[key];
			}
			else
			{
				ILeaderboard leaderboard = Social.CreateLeaderboard();
				leaderboard.id = leaderboardID;
				leaderboard.userScope = scope;
				leaderboard.timeScope = TimeScope.AllTime;
				leaderboard.range = new Range(1, MAX_LEADERBOARD_RECORDS);

				// A new entry starts as not up to date, so its first request always loads from the
				// platform.
				var newCache = new LeaderboardCache
				{
					Leaderboard = leaderboard,
					IsUpToDate = false
				};

				_leaderboardCache.Add(key, newCache);
				return newCache;
			}
		}

		public virtual LeaderboardCache GetLeaderboardIntelSort(UserScope scope)
		{
			return CommonGetLeaderboard(LEADERBOARD_ID_INTEL_SORT, scope);
		}

		public virtual LeaderboardCache GetLeaderboardCodebreaker(UserScope scope)
		{
			return CommonGetLeaderboard(LEADERBOARD_ID_CODEBREAKER, scope);
		}

		public virtual LeaderboardCache GetLeaderboardTransmission(UserScope scope)
		{
			return CommonGetLeaderboard(LEADERBOARD_ID_TRANSMISSION, scope);
		}

		public virtual LeaderboardCache GetLeaderboardMapDecoder(UserScope scope)
		{
			return CommonGetLeaderboard(LEADERBOARD_ID_MAPDECODER, scope);
		}

		public virtual void MarkIntelSortAsNeedingUpdate()
		{
			MarkAsNeedingUpdate(LEADERBOARD_ID_INTEL_SORT);
		}

		public virtual void MarkCodebreakerAsNeedingUpdate()
		{
			MarkAsNeedingUpdate(LEADERBOARD_ID_CODEBREAKER);
		}

		public virtual void MarkTransmissionAsNeedingUpdate()
		{
			MarkAsNeedingUpdate(LEADERBOARD_ID_TRANSMISSION);
		}

		public virtual void MarkMapDecoderAsNeedingUpdate()
		{
			MarkAsNeedingUpdate(LEADERBOARD_ID_MAPDECODER);
		}

		protected virtual void MarkAsNeedingUpdate(string leaderboardID)
		{
			// With no caches yet there is nothing to mark; the dictionary is created so later
			// calls find it.
			if (_leaderboardCache == null)
			{
				_leaderboardCache = new Dictionary<string, LeaderboardCache>();
				return;
			}

			// Mark every cache of this leaderboard as requiring update
			foreach (KeyValuePair<string, LeaderboardCache> leaderboardCache in _leaderboardCache)
			{
				// Matches any key that contains the ID, so both the Global and FriendsOnly entries
				// of the board are marked.
				if (leaderboardCache.Key.Contains(leaderboardID))
				{
					leaderboardCache.Value.IsUpToDate = false;
				}
			}
		}
	}
}
