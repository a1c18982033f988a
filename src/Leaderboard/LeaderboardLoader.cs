/*
 * Opens a leaderboard page for a minigame by gathering its global and friends-only score lists,
 * either from fresh cached data or by loading them from the social platform. The public Show and
 * Load entry points map the minigame's full type name to a per-game method. That method checks
 * sign-in, offers a debug shortcut to the platform's own UI, and fetches both caches through
 * LeaderboardSelector. TryToLoadLeaderboardFromCache then either builds the page parameters at
 * once or starts a coroutine on a lazily created host object. The coroutine waits out any pending
 * score report, loads both boards and polls until both callbacks have arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Leaderboard.Platforms;
using Pages;
using Pages.Minigames;
using PopUp;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Debug = UnityEngine.Debug;

namespace Leaderboard
{
	/// <summary>
	/// The work is done by static methods; an instance exists only so
	/// LoadPageAfterGettingLeaderboards has a MonoBehaviour to run on as a coroutine.
	/// </summary>
	public class LeaderboardLoader : MonoBehaviour
	{
		/// <summary>
		/// Coroutine host created on first need and shared by every call.
		/// </summary>
		private static LeaderboardLoader _instanceForCoroutine;

		private static LeaderboardLoader instanceForCoroutine
		{
			get
			{
				// Unity's overloaded bool check treats a destroyed component as false, so a host
				// destroyed along with its GameObject is replaced by a new one instead of being
				// reused.
				if (!_instanceForCoroutine)
				{
					_instanceForCoroutine = new GameObject("LeaderboardLoader").AddComponent<LeaderboardLoader>();
				}

				return _instanceForCoroutine;
			}
		}

		/// <summary>
		/// Shows the leaderboard. If it needs to be loaded then will load leaderboards before async
		/// </summary>
		/// <param name="minigame">Minigame.</param>
		/// <param name="OnSuccesfullLoad">On succesfull load.</param>
		/// <param name="FailedToLoadLeaderboards">Failed to load leaderboards.</param>
		public static void ShowLeaderboard(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			// The key is the full type name including namespace, e.g.
			// "Pages.Minigames.Codebreaker.CodebreakerMinigame", so renaming or moving a minigame
			// class sends it to the default case.
			string minigameID = minigame.GetType().ToString();
			switch (minigameID)
			{
				case "Pages.Minigames.IntelSort.IntelSortMinigame":
					ShowLeaderboardIntelSort(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				case "Pages.Minigames.Codebreaker.CodebreakerMinigame":
					ShowLeaderboardCodebreaker(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				case "Pages.Minigames.MapDecoder.MapDecoderMinigame":
					ShowLeaderboardMapDecoder(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				case "Pages.Minigames.Transmission.TransmissionMinigame":
					ShowLeaderboardTransmission(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				default:
					// For an unrecognized type only an error is logged; neither callback is
					// invoked.
					Debug.LogErrorFormat("LeaderboardLoader Can not recognize minigameID: '{0}'", minigameID);
					break;
			}
		}

		/// <summary>
		/// All four Show methods share the same steps: stop when not signed in, offer the debug
		/// shortcut, then fetch this game's global and friends caches.
		/// </summary>
		private static void ShowLeaderboardIntelSort(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			// No load is attempted without an authenticated social user; the failure callback runs
			// at once, and a missing callback is only logged.
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				else
				{
					Debug.LogWarning("FailedToLoadLeaderboards is null in ShowLeaderboard function");
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				// This path ends without calling either callback, so the wait indicator is hidden
				// here and the platform's native leaderboard UI is shown instead.
				PleaseWait.Hide();
				LeaderboardSelector.ShowLeaderboardIntelSort();
				return;
			}
			// The two scopes are separate cache entries keyed by board ID and scope, and the page
			// needs both lists together.
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardIntelSort(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardIntelSort(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}


		/// <summary>
		/// Same steps as ShowLeaderboardIntelSort, using the Codebreaker board.
		/// </summary>
		private static void ShowLeaderboardCodebreaker(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				else
				{
					Debug.LogWarning("FailedToLoadLeaderboards is null in ShowLeaderboard function");
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				PleaseWait.Hide();
				LeaderboardSelector.ShowLeaderboardCodebreaker();
				return;
			}
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardCodebreaker(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardCodebreaker(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}

		/// <summary>
		/// Same steps as ShowLeaderboardIntelSort, using the MapDecoder board.
		/// </summary>
		private static void ShowLeaderboardMapDecoder(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				else
				{
					Debug.LogWarning("FailedToLoadLeaderboards is null in ShowLeaderboard function");
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				PleaseWait.Hide();
				LeaderboardSelector.ShowLeaderboardMapDecoder();
				return;
			}
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardMapDecoder(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardMapDecoder(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}

		/// <summary>
		/// Same steps as ShowLeaderboardIntelSort, using the Transmission board.
		/// </summary>
		private static void ShowLeaderboardTransmission(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				else
				{
					Debug.LogWarning("FailedToLoadLeaderboards is null in ShowLeaderboard function");
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				PleaseWait.Hide();
				LeaderboardSelector.ShowLeaderboardTransmission();
				return;
			}
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardTransmission(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardTransmission(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}


		//This version navigates to the page and loads the page
		public static void LoadLeaderboard(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			// Same type-name dispatch as ShowLeaderboard, routed to the public Load methods.
			string minigameID = minigame.GetType().ToString();
			switch (minigameID)
			{
				case "Pages.Minigames.IntelSort.IntelSortMinigame":
					LoadLeaderboardIntelSort(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				case "Pages.Minigames.Codebreaker.CodebreakerMinigame":
					LoadLeaderboardCodebreaker(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				case "Pages.Minigames.MapDecoder.MapDecoderMinigame":
					LoadLeaderboardMapDecoder(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				case "Pages.Minigames.Transmission.TransmissionMinigame":
					LoadLeaderboardTransmission(minigame, OnSuccesfullLoad, FailedToLoadLeaderboards);
					break;
				default:
					Debug.LogErrorFormat("LeaderboardLoader Can not recognize minigameID: '{0}'", minigameID);
					break;
			}
		}

		/// <summary>
		/// Differs from the Show variant in two ways: a null failure callback is skipped without a
		/// warning, and the wait indicator is hidden after the native UI has been requested.
		/// </summary>
		public static void LoadLeaderboardIntelSort(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				LeaderboardSelector.ShowLeaderboardIntelSort();
				PleaseWait.Hide();
				return;
			}
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardIntelSort(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardIntelSort(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}

		/// <summary>
		/// Same steps as LoadLeaderboardIntelSort, using the Codebreaker board.
		/// </summary>
		public static void LoadLeaderboardCodebreaker(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				LeaderboardSelector.ShowLeaderboardCodebreaker();
				PleaseWait.Hide();
				return;
			}
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardCodebreaker(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardCodebreaker(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}

		/// <summary>
		/// Same steps as LoadLeaderboardIntelSort, using the MapDecoder board.
		/// </summary>
		public static void LoadLeaderboardMapDecoder(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				LeaderboardSelector.ShowLeaderboardMapDecoder();
				PleaseWait.Hide();
				return;
			}
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardMapDecoder(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardMapDecoder(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}

		/// <summary>
		/// Same steps as LoadLeaderboardIntelSort, using the Transmission board.
		/// </summary>
		public static void LoadLeaderboardTransmission(Minigame minigame, System.Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, System.Action FailedToLoadLeaderboards)
		{
			if (Social.localUser.authenticated == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				return;
			}
			if (DebugHelpers.DebugMode.DebugModeState && Input.touchCount >= 2) //If we are in debugmodestate and we touch the screen with 2 or more fingers.
			{
				LeaderboardSelector.ShowLeaderboardTransmission();
				PleaseWait.Hide();
				return;
			}
			LeaderboardCache leaderboardGlobal = LeaderboardSelector.GetLeaderboardTransmission(UserScope.Global);
			LeaderboardCache leaderboardFriendly = LeaderboardSelector.GetLeaderboardTransmission(UserScope.FriendsOnly);
			TryToLoadLeaderboardFromCache(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards);
		}



		/// <summary>
		/// Maps a minigame type name, in the same format used by ShowLeaderboard, to the platform
		/// board ID held by the current backend.
		/// </summary>
		public static string GetLeaderboardID(string minigameID)
		{
			switch (minigameID)
			{
				case "Pages.Minigames.IntelSort.IntelSortMinigame":
					return LeaderboardSelector.GetLeaderboardIDIntelSort();
				case "Pages.Minigames.Codebreaker.CodebreakerMinigame":
					return LeaderboardSelector.GetLeaderboardIDCodebreaker();
				case "Pages.Minigames.MapDecoder.MapDecoderMinigame":
					return LeaderboardSelector.GetLeaderboardIDMapDecoder();
				case "Pages.Minigames.Transmission.TransmissionMinigame":
					return LeaderboardSelector.GetLeaderboardIDTransmission();
				default:
					Debug.LogErrorFormat("LeaderboardLoader Can not recognize minigameID: '{0}'", minigameID);
					break;
			}
			// Unknown names log an error and return string.Empty instead of throwing.
			return string.Empty;
		}




		/// <summary>
		/// Tries to load leaderboard from cache. If the cache is expired, gets the leaderboards async
		/// </summary>
		/// <param name="minigame"></param>
		/// <param name="leaderboardGlobal"></param>
		/// <param name="leaderboardFriendly"></param>
		/// <param name="OnSuccesfullLoad"></param>
		/// <param name="FailedToLoadLeaderboards"></param>
		private static void TryToLoadLeaderboardFromCache(Minigame minigame, LeaderboardCache leaderboardGlobal, LeaderboardCache leaderboardFriendly, Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, Action FailedToLoadLeaderboards)
		{
			// Both scopes must be fresh to use the cached path; if either one needs an update,
			// both are reloaded together. NeedUpdate is true when a cache is not marked up to date
			// or its last load is more than a minute old.
			if (!leaderboardFriendly.NeedUpdate() && !leaderboardGlobal.NeedUpdate())
			{
				var parameters = new LeaderboardPageNavigationParameters(minigame);

				if (leaderboardFriendly == null)
					Debug.LogWarning("leaderboardFriendly is null");
				if (leaderboardGlobal == null)
					Debug.LogWarning("leaderboardGlobal is null");

				// Worked case: a stored high score of 1200 and a board value of 1500 gives 1500,
				// while a stored 1800 stays 1800. The board score is a long and is narrowed to
				// int.
				if (leaderboardFriendly != null && leaderboardFriendly.Leaderboard != null && leaderboardFriendly.Leaderboard.localUserScore != null)
				{
					var scoreFriendly = leaderboardFriendly.Leaderboard.localUserScore.value;
					var oldScore = minigame.GetHighscore();
					if (oldScore < scoreFriendly)
					{
						minigame.SetHighscore((int) scoreFriendly);
					}
				}
				// The cached ILeaderboard objects are passed as they are; no LoadScores call is
				// made on this path.
				parameters.FriendsLeaderboard.FillFrom(leaderboardFriendly.Leaderboard);
				parameters.GlobalLeaderboard.FillFrom(leaderboardGlobal.Leaderboard);

				// Hidden before the success callback runs; this path never calls the failure
				// callback.
				PleaseWait.Hide();
				if (OnSuccesfullLoad != null)
				{
					OnSuccesfullLoad(parameters);
				}
			}
			else
			{
				// Static methods cannot start coroutines, so the hidden host component runs the
				// asynchronous load.
				instanceForCoroutine.StartCoroutine(LoadPageAfterGettingLeaderboards(minigame, leaderboardGlobal, leaderboardFriendly, OnSuccesfullLoad, FailedToLoadLeaderboards));
			}
		}

		/// <summary>
		/// Slow path: waits out any pending score report, loads both boards, waits for both
		/// callbacks, then reports success or failure.
		/// </summary>
		private static IEnumerator LoadPageAfterGettingLeaderboards(Minigame minigame, LeaderboardCache leaderboardGlobal, LeaderboardCache leaderboardFriendly, Action<LeaderboardPageNavigationParameters> OnSuccesfullLoad, Action FailedToLoadLeaderboards)
		{
			// One wait always comes before the first check of IsRecordingScore.
			yield return Utilities.WaitForSecond;
			// IsRecordingScore stays true while a Social.ReportScore call is pending, so the loads
			// start only after that report has completed.
			if (LeaderboardServiceImplementation.IsRecordingScore)
			{
				Debug.Log("wait for leaderboard finish");
				do
				{
					yield return Utilities.WaitForSecond;
					Debug.Log("waitping");
				} while (LeaderboardServiceImplementation.IsRecordingScore);
			}
			else
			{
				Debug.Log("we do not wait for leaderboard");
			}

			var parameters = new LeaderboardPageNavigationParameters(minigame);

			if (leaderboardFriendly == null)
				Debug.LogWarning("leaderboardFriendly is null");
			if (leaderboardGlobal == null)
				Debug.LogWarning("leaderboardGlobal is null");

			Debug.Log("TKOU loading leaderboards");

			// Both boards load here on the main thread, as the social API requires; the two
			// callbacks set RecivedResults, and the polling loop below waits for both.
			OnLeaderboardLoad(parameters.GlobalLeaderboard, leaderboardGlobal);
			OnLeaderboardLoad(parameters.FriendsLeaderboard, leaderboardFriendly);

			do
			{
				// Polled every half second; the loop exits only after both OnLeaderboardLoad
				// callbacks have set RecivedResults.
				yield return new WaitForSeconds(0.5f);
			} while (!parameters.FriendsLeaderboard.RecivedResults || !parameters.GlobalLeaderboard.RecivedResults);

			// Hidden before either outcome below is reported.
			PleaseWait.Hide();

			// Failure when either board reported an unsuccessful result or has no Scores array. A
			// board whose title came back empty gets an empty array and the Error flag, yet still
			// passes this check if its result was true.
			if (parameters == null || parameters.FriendsLeaderboard == null || parameters.GlobalLeaderboard == null || parameters.FriendsLeaderboard.Scores == null || parameters.GlobalLeaderboard.Scores == null || parameters.GlobalLeaderboard.Result == false || parameters.FriendsLeaderboard.Result == false)
			{
				if (FailedToLoadLeaderboards != null)
				{
					FailedToLoadLeaderboards();
				}
				Debug.Log("ERROR!!!! TKOU NULL");
			}
			else
			{
				Debug.LogFormat("TKOU LEADERBOARD TEST {0} - {1}, {2} {3}", parameters.GlobalLeaderboard.Scores.Length, parameters.FriendsLeaderboard.Scores.Length, parameters.GlobalLeaderboard.GetStringState(), parameters.FriendsLeaderboard.GetStringState());

				// As on the cache path, the friends board's copy of the player's score raises the
				// local high score and never lowers it.
				if (parameters.FriendsLeaderboard.PlayerScore != null && minigame.GetHighscore() < parameters.FriendsLeaderboard.PlayerScore.value)
				{
					minigame.SetHighscore((int) parameters.FriendsLeaderboard.PlayerScore.value);
				}

				if (OnSuccesfullLoad != null)
				{
					OnSuccesfullLoad(parameters);
				}
			}
		}

		/// <summary>
		/// Starts an asynchronous LoadScores on the cache's ILeaderboard and returns before any
		/// data arrives; the callback writes the outcome into the page's leaderboard object.
		/// </summary>
		private static void OnLeaderboardLoad(LeaderboardPageNavigationParameters.Leaderboard pageLeaderboard, LeaderboardCache cacheLeaderboard)
		{
			Debug.LogFormat("cacheLeaderboard to load {0} ({1},{2}) {3} {4}", cacheLeaderboard.Leaderboard.id, cacheLeaderboard.Leaderboard.range.from, cacheLeaderboard.Leaderboard.range.count, cacheLeaderboard.Leaderboard.maxRange, cacheLeaderboard.Leaderboard.userScope);

			cacheLeaderboard.Leaderboard.LoadScores(result =>
			                                        {
				                                        Debug.LogFormat("AFTER {0} {1}", cacheLeaderboard.Leaderboard.title, result);
				                                        // A non-empty title is treated as proof that board
				                                        // data came back. Only then are the timestamp and
				                                        // scores copied, and that timestamp is what keeps
				                                        // NeedUpdate false for the following minute.
				                                        if (!string.IsNullOrEmpty(cacheLeaderboard.Leaderboard.title))
				                                        {
					                                        cacheLeaderboard.LastUpdateTime = DateTime.UtcNow;

					                                        pageLeaderboard.PlayerScore = cacheLeaderboard.Leaderboard.localUserScore;
					                                        pageLeaderboard.Scores = cacheLeaderboard.Leaderboard.scores;
				                                        }
				                                        else
				                                        {
					                                        // Without a title, the page gets an empty score list
					                                        // and Error is set.
					                                        Debug.LogFormat("Failed to load OnLeaderboardLoad {0}", cacheLeaderboard.Leaderboard.title, cacheLeaderboard.Leaderboard);
					                                        pageLeaderboard.Scores = new IScore[0];
					                                        pageLeaderboard.Error = true;
				                                        }

				                                        Debug.LogFormat("AFTER cacheLeaderboard to load {0} ({1},{2}) {3} {4}", cacheLeaderboard.Leaderboard.title, cacheLeaderboard.Leaderboard.range.from, cacheLeaderboard.Leaderboard.range.count, cacheLeaderboard.Leaderboard.maxRange, cacheLeaderboard.Leaderboard.userScope);
				                                        // IsUpToDate follows the platform's result even when
				                                        // no title arrived. In that case LastUpdateTime is
				                                        // left unchanged, e.g. at its default for a new
				                                        // cache, so the age check still makes NeedUpdate
				                                        // true.
				                                        cacheLeaderboard.IsUpToDate = result;

				                                        pageLeaderboard.Result = result;
				                                        // Set last, after every other field, because the
				                                        // coroutine's polling loop treats this flag as the
				                                        // signal that the rest of the data is ready.
				                                        pageLeaderboard.RecivedResults = true;
			                                        });
		}

	}
}
