/*
 * Gives the rest of the game static access to one leaderboard backend, created as a Play-service
 * implementation when this component starts. Every static method forwards to that shared backend,
 * so Start must have run before any of them is called. A later instance's Start replaces the
 * backend along with its caches. In debug mode the component also draws two on-screen buttons that
 * open leaderboard UIs.
 */
using Leaderboard.Platforms;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Leaderboard
{
	public class LeaderboardSelector : MonoBehaviour
	{
		/// <summary>
		/// Shared by all static methods and assigned only in Start.
		/// </summary>
		private static LeaderboardServiceImplementation _leaderboardBackend;

		private void Start()
		{
			_leaderboardBackend = new PlayServiceLeaderboard();
			_leaderboardBackend.Activate();
			// An account marked as explicitly signed out is still activated but is not signed in
			// again automatically.
			if (GooglePlayAccountHelper.HasExplicitySignedOut)
			{
				return;
			}
			_leaderboardBackend.SignIn();
		}

		/// <summary>
		/// Forwards to the backend; the base class sends only positive scores, and only from a
		/// signed-in user.
		/// </summary>
		public static void RecordScoreIntelSort(long score)
		{
			_leaderboardBackend.RecordScoreIntelSort(score);
		}

		public static void RecordScoreCodebreaker(long score)
		{
			_leaderboardBackend.RecordScoreCodebreaker(score);
		}

		public static void RecordScoreTransmission(long score)
		{
			_leaderboardBackend.RecordScoreTransmission(score);
		}

		public static void RecordScoreMapDecoder(long score)
		{
			_leaderboardBackend.RecordScoreMapDecoder(score);
		}

		public static void ShowLeaderboardIntelSort()
		{
			_leaderboardBackend.ShowLeaderboardIntelSort();
		}

		public static void ShowLeaderboardCodebreaker()
		{
			_leaderboardBackend.ShowLeaderboardCodebreaker();
		}

		public static void ShowLeaderboardTransmission()
		{
			_leaderboardBackend.ShowLeaderboardTransmission();
		}

		public static void ShowLeaderboardMapDecoder()
		{
			_leaderboardBackend.ShowLeaderboardMapDecoder();
		}

	

		/// <summary>
		/// With the base backend this returns the stored cache entry itself, and LeaderboardLoader
		/// loads into that same object.
		/// </summary>
		public static LeaderboardCache GetLeaderboardIntelSort(UserScope scope)
		{
			return _leaderboardBackend.GetLeaderboardIntelSort(scope);
		}

		public static LeaderboardCache GetLeaderboardCodebreaker(UserScope scope)
		{
			return _leaderboardBackend.GetLeaderboardCodebreaker(scope);
		}

		public static LeaderboardCache GetLeaderboardTransmission(UserScope scope)
		{
			return _leaderboardBackend.GetLeaderboardTransmission(scope);
		}

		public static LeaderboardCache GetLeaderboardMapDecoder(UserScope scope)
		{
			return _leaderboardBackend.GetLeaderboardMapDecoder(scope);
		}

		/// <summary>
		/// Clears the up-to-date flag on every cached scope of the board, so the next leaderboard
		/// request reloads it.
		/// </summary>
		public static void MarkIntelSortAsNeedingUpdate()
		{
			_leaderboardBackend.MarkIntelSortAsNeedingUpdate();
		}

		public static void MarkCodebreakerAsNeedingUpdate()
		{
			_leaderboardBackend.MarkCodebreakerAsNeedingUpdate();
		}

		public static void MarkTransmissionAsNeedingUpdate()
		{
			_leaderboardBackend.MarkTransmissionAsNeedingUpdate();
		}

		public static void MarkMapDecoderAsNeedingUpdate()
		{
			_leaderboardBackend.MarkMapDecoderAsNeedingUpdate();
		}

		/// <summary>
		/// IDs come from the backend's overrides; the base class returns "NoID".
		/// </summary>
		public static string GetLeaderboardIDIntelSort()
		{
			return _leaderboardBackend.LEADERBOARD_ID_INTEL_SORT;
		}

		public static string GetLeaderboardIDCodebreaker()
		{
			return _leaderboardBackend.LEADERBOARD_ID_CODEBREAKER;
		}

		public static string GetLeaderboardIDTransmission()
		{
			return _leaderboardBackend.LEADERBOARD_ID_TRANSMISSION;
		}

		public static string GetLeaderboardIDMapDecoder()
		{
			return _leaderboardBackend.LEADERBOARD_ID_MAPDECODER;
		}

		public static string GetPlatformName()
		{
			return _leaderboardBackend.PlatformName;
		}

		private void OnGUI()
		{
			if (DebugHelpers.DebugMode.DebugModeState)
			{
				// The two buttons sit side by side in the bottom-left corner, each 100 by 100
				// pixels.
				if (GUI.Button(new Rect(0, Screen.height - 100, 100, 100), "Show intelsort"))
				{
					ShowLeaderboardIntelSort();
				}

				if (GUI.Button(new Rect(100, Screen.height - 100, 100, 100), "Show default\nleaderboard ui"))
				{
					_leaderboardBackend.ShowBasicLeaderboard();
				}
			}
		}
	}
}
