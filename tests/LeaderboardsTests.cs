/*
 * Exercises the Codebreaker leaderboard flow end to end: sign-in at start, score reporting after a
 * round, board loading and caching, the global and friends views, challenges, and statistics kept
 * across launches. Most tests start the app at home and seed scores on the local social platform
 * with AddScore. They then drive pages with Fixture.Run command strings such as "click X" and
 * "wait N", and read the text dump that "show" returns. The helpers are used in order:
 * OpenCodebreaker reaches choose difficulty, CrackTheCode plays and wins a round, Settle polls
 * until the page reaches a state, and Names pulls row names out of a dump. Several tests change
 * static state such as Social.Active, BackendServer.Reachable or the sign-in, and put it back in a
 * finally block or at the end of the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using Leaderboard;
using Pages;
using Pages.Minigames.Codebreaker;
using Services;
using StatGathering;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Tests
{
	/// <summary>Leaderboards, challenges and statistics (issue 10).</summary>
	public class LeaderboardsTests
	{
		/// <summary>
		/// The Codebreaker board's ID, fetched again on each read, so seeding, the platform lookups
		/// and the pages all refer to the same board.
		/// </summary>
		private static string Board
		{
			get { return LeaderboardSelector.GetLeaderboardIDCodebreaker(); }
		}

		/// <summary>
		/// The minigame the missions page holds, cast with "as"; the cast gives null if that
		/// minigame is not a CodebreakerMinigame. The tests read its stored highscore through it.
		/// </summary>
		private static CodebreakerMinigame Codebreaker
		{
			get { return Example.Scenes.Page<MissionsPage>().CodebreakerMinigame as CodebreakerMinigame; }
		}

		/// <summary>From home to the Codebreaker's choose-difficulty page, as a player who has seen the welcome.</summary>
		private static void OpenCodebreaker()
		{
			// With the welcome marked as already seen, the scripted clicks that follow land on
			// home and the missions page rather than on a welcome screen.
			WelcomePage.ShowOnFirstTime = false;
			Fixture.Run("click Missions", "wait 1", "click CodebreakerButton/Button", "wait 1");
		}

		/// <summary>Starts a Beginner round and types the code right at the first attempt, without a tip.</summary>
		private static void CrackTheCode()
		{
			// The first StartMinigame click leaves choose difficulty for the tutorial page and the
			// second starts the game. The 5 s wait outlasts the countdown, so the keypad takes
			// input.
			Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 5");
			var game = UnityEngine.Object.FindObjectOfType<CodebreakerMinigame>();
			// Reads the private _passcode field by reflection so the right code can be typed. If
			// the field is renamed, GetField gives null and this line throws.
			var code = (char[])typeof(CodebreakerMinigame).GetField("_passcode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
			foreach (char sign in code)
			{
				// Each key's object is named "Key" plus its sign; for example, sign '4' clicks
				// "Key4".
				Fixture.Run("click Key" + sign, "wait 0.1");
			}
		}

		/// <summary>Runs the engine until the shown page meets the condition.</summary>
		private static string Settle(Func<string, bool> done)
		{
			// The first check runs on the current dump with no wait, so a condition that already
			// holds returns at once.
			string shown = Fixture.Run("show");
			// At most 400 polls of 0.5 s each, about 200 s of game time, before the assert below
			// fails.
			for (int i = 0; i < 400 && !done(shown); i++)
			{
				shown = Fixture.Run("wait 0.5", "show");
			}
			// The last dump becomes the failure message, so a timeout shows the page the test was
			// stuck on.
			Assert.True(done(shown), shown);
			return shown;
		}

		/// <summary>Opens the leaderboard page from choose difficulty and returns the names of its shown rows.</summary>
		private static string[] OpenBoard()
		{
			// The board page shows "GETTING SCORES" while it loads; the rows are read only once
			// that text has gone.
			Fixture.Run("click OpenLeaderboards", "wait 0.2");
			return Names(Settle(shown => !shown.Contains("GETTING SCORES")));
		}

		private static string[] Names(string shown)
		{
			// Keeps only leaderboard row lines and takes the text after the first ": ". For
			// example, "…/LeaderboardRecord(Clone)/Name: Alice" gives "Alice". The rows keep their
			// order in the dump.
			return shown.Split('\n').Where(l => l.Contains("LeaderboardRecord(Clone)/Name: "))
				.Select(l => l.Substring(l.IndexOf(": ") + 2).Trim()).ToArray();
		}

		private static IScore[] Scores(string board)
		{
			IScore[] scores = null;
			// The result is whatever the callback has stored by the time LoadScores returns; if
			// the platform answered later, this would return null.
			Social.LoadScores(board, s => scores = s);
			return scores;
		}

		[Fact]
		public void SignsInAtStartUnlessThePlayerSignedOutOnPurpose()
		{
			// Signing out first means that any authentication seen after start comes from the
			// start-up sign-in, not from an earlier session.
			PlayGamesPlatform.Instance.SignOut();
			string data = Fixture.StartAtHome();
			Assert.True(Social.localUser.authenticated);

			// As the settings page's sign-out does.
			GooglePlayAccountHelper.HasExplicitySignedOut = true;
			PlayGamesPlatform.Instance.SignOut();
			// Relaunching on the same data folder keeps the saved state, the sign-out flag
			// included. The 6 s wait gives start-up time to try a sign-in, which it must skip.
			Fixture.Relaunch(data);
			Fixture.Run("wait 6");
			Assert.False(Social.localUser.authenticated);

			OpenCodebreaker();
			// Opening the leaderboard while signed out signs the player in again and clears the
			// explicit sign-out flag, as the asserts below check.
			Fixture.Run("click OpenLeaderboards", "wait 0.2");
			Assert.True(Social.localUser.authenticated);
			Assert.False(GooglePlayAccountHelper.HasExplicitySignedOut);
			Assert.IsType<LeaderboardForMinigamePage>(Fixture.TopPage());
		}

		[Fact]
		public void AFinishedRoundReportsTheBestScoreAndTheResultPageShowsTheNeighbours()
		{
			Fixture.StartAtHome();
			// The result panel lists Alice and Bob around the player but not Dave, whose score of
			// 2 is seeded without the trailing true.
			LocalSocialPlatform.AddScore(Board, "Alice", 1000000, true);
			LocalSocialPlatform.AddScore(Board, "Bob", 1, true);
			LocalSocialPlatform.AddScore(Board, "Dave", 2);
			OpenCodebreaker();
			CrackTheCode();

			string result = Settle(shown => shown.Contains("LeaderboardRecordsPanel/"));
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			// Single also checks that the local user has exactly one entry on the board after the
			// round.
			IScore mine = Scores(Board).Single(s => s.userID == Social.localUser.id);
			Assert.True(mine.value > 0);
			// The value sent to the board is the minigame's stored highscore.
			Assert.Equal(Codebreaker.GetHighscore(), mine.value);
			Assert.Equal(new[] { "Alice", "Player", "Bob" }, Names(result));
		}

		[Fact]
		public void OtherPlayersComeFromTheScoreFileThatTheReadmeShows()
		{
			// The README sits four directories above the test output folder. The text between its
			// "```json" fence and the next "```" becomes the score file.
			string readme = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../README.md"));
			// start points just past the opening fence, so the Substring length runs up to the
			// closing fence and takes the JSON without the markers.
			int start = readme.IndexOf("```json") + "```json".Length;
			// Each run gets a new folder named by a GUID, so no saved data from an earlier test is
			// read.
			string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			File.WriteAllText(Path.Combine(data, "SocialPlatformScores.json"), readme.Substring(start, readme.IndexOf("```", start) - start));
			Fixture.Relaunch(data);
			Fixture.Run("wait 6");
			OpenCodebreaker();
			// No keys are pressed; the 65 s wait outlasts the Beginner round's timer, so the round
			// ends on its own and the result page loads the neighbours.
			Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 65");
			Assert.Equal(new[] { "Ann", "Player", "Bob" }, Names(Settle(shown => shown.Contains("LeaderboardRecordsPanel/"))));
		}

		[Fact]
		public void BoardsLoadOnceAMinuteUnlessMarkedStaleAndRaiseTheLocalHighscore()
		{
			Fixture.StartAtHome();
			// The local user's own score of 300 is seeded on the board, below Alice's 500.
			LocalSocialPlatform.AddScore(Board, Social.localUser.id, 300);
			LocalSocialPlatform.AddScore(Board, "Alice", 500);
			OpenCodebreaker();
			Assert.Equal(new[] { "Alice", "Player" }, OpenBoard());
			// Loading the board copies the player's board score of 300 into the local highscore.
			Assert.Equal(300, Codebreaker.GetHighscore());

			LocalSocialPlatform.AddScore(Board, "Bob", 400);
			Fixture.Run("click Close", "wait 1");
			// Bob was added after the first load. Reopening within the minute reuses the cached
			// rows, so Bob is missing.
			Assert.Equal(new[] { "Alice", "Player" }, OpenBoard());

			// As starting a round does.
			LeaderboardSelector.MarkCodebreakerAsNeedingUpdate();
			Fixture.Run("click Close", "wait 1");
			// Once the board is marked stale it loads again, and Bob's 400 now sits between 500
			// and 300.
			Assert.Equal(new[] { "Alice", "Bob", "Player" }, OpenBoard());
		}

		/// <summary>The local platform, noting the thread that each board load comes from.</summary>
		private sealed class ThreadNotingPlatform : LocalSocialPlatform, ISocialPlatform
		{
			/// <summary>
			/// A concurrent queue, because loads could arrive on any thread. It keeps their arrival
			/// order, which the test compares as a sequence.
			/// </summary>
			public readonly System.Collections.Concurrent.ConcurrentQueue<int> LoadThreads = new System.Collections.Concurrent.ConcurrentQueue<int>();

			void ISocialPlatform.LoadScores(ILeaderboard board, Action<bool> callback)
			{
				LoadThreads.Enqueue(Thread.CurrentThread.ManagedThreadId);
				// Called by simple name, this reaches the public LoadScores inherited from
				// LocalSocialPlatform, not this explicit interface method, so the call does not
				// recurse.
				LoadScores(board, callback);
			}
		}

		[Fact]
		public void BoardsLoadOnTheMainThreadAndShowWithinTheEnginesFrames()
		{
			Fixture.StartAtHome();
			LocalSocialPlatform.AddScore(Board, "Alice", 500);
			var platform = new ThreadNotingPlatform();
			// Every board load now goes through the noting platform; the finally block below puts
			// the Play Games platform back.
			Social.Active = platform;
			try
			{
				OpenCodebreaker();
				string shown = Fixture.Run("click OpenLeaderboards", "wait 3", "show");
				int main = Thread.CurrentThread.ManagedThreadId;
				// Opening the board causes exactly two loads, both on the thread that runs the
				// test and steps the engine.
				Assert.Equal(new[] { main, main }, platform.LoadThreads);
				Assert.Equal(new[] { "Alice" }, Names(shown));
			}
			finally
			{
				Social.Active = PlayGamesPlatform.Instance;
			}
		}

		[Fact]
		public void TheLeaderboardPageShowsGlobalAndFriendsRowsAndTheMenuOpensIt()
		{
			Fixture.StartAtHome();
			LocalSocialPlatform.AddScore(Board, "Alice", 500);
			LocalSocialPlatform.AddScore(Board, "Bob", 150, true);
			// Zed is seeded with a score of 0 and never appears among the rows.
			LocalSocialPlatform.AddScore(Board, "Zed", 0, true);
			LocalSocialPlatform.AddScore(Board, Social.localUser.id, 200);
			OpenCodebreaker();
			Assert.Equal(new[] { "Alice", "Player", "Bob" }, OpenBoard());
			string shown = Fixture.Run("show");
			Assert.Contains("Label: GLOBAL", shown);
			// The global view counts all four seeded scores but shows only three rows.
			Assert.Contains("Error: number of scores: 4", shown);
			// Only the middle row, the player's own, has its marker image enabled.
			Assert.Equal(new[] { false, true, false }, UnityEngine.Object.FindObjectsOfType<LeaderboardRecord>()
				.Where(r => r.gameObject.activeInHierarchy)
				.Select(r => r.transform.Find("IsPlayerscoreMarker").GetComponent<UnityEngine.UI.Image>().enabled));

			// The friends view counts three scores, yet only Player and Bob show as rows.
			shown = Fixture.Run("click GoToFriends", "show");
			Assert.Contains("Label: FRIENDS", shown);
			Assert.Contains("Error: number of scores: 3", shown);
			Assert.Equal(new[] { "Player", "Bob" }, Names(shown));

			// The same board reached through the profile menu loads the same three rows.
			Fixture.Run("click Close", "wait 1", "click ProfileButton", "wait 1", "click Leaderboards", "wait 1");
			Assert.IsType<LeaderboardsPage>(Fixture.TopPage());
			Fixture.Run("click CodebreakerLeaderboard", "wait 0.2");
			Assert.Equal(new[] { "Alice", "Player", "Bob" }, Names(Settle(s => !s.Contains("GETTING SCORES"))));
		}

		[Fact]
		public void AWinCompletesItsChallengesOnceShowingThemInTurnAndListingThemFirst()
		{
			Fixture.StartAtHome();
			OpenCodebreaker();
			// The record count is taken before the win, so Skip(records) below sees only the
			// events this win raises.
			int records = AnalyticsService.Records.Count;
			CrackTheCode();
			Challenges.ChallengeManager manager = UnityEngine.Object.FindObjectOfType<CodebreakerMinigame>().ChallengeManager;

			// A first-try win without a tip completes both of these challenges.
			Assert.True(ObscuredPrefs.GetBool("Challenges/CodebreakerLucky"));
			Assert.True(ObscuredPrefs.GetBool("Challenges/CodebreakerTip"));
			Assert.Equal(2, ObscuredPrefs.GetInt("ChallengesCompleted"));
			Assert.Equal(new[] { "Lucky Guess", "No Tips Needed" }, AnalyticsService.Records.Skip(records)
				.Where(r => r.EventName == "Challenge completed").Select(r => (string)r.Parameters["challenge"]));
			string shown = Fixture.Run("show");
			// The challenge popups appear one at a time: the first shows with its sound playing,
			// and the second replaces it after 4 s.
			Assert.Contains("ChallengePopup/popupContainerTransform/challengeContainerTransform/ChallengeElementPrefab(Clone)/CoolTitle: LUCKY GUESS", shown);
			Assert.DoesNotContain("NO TIPS NEEDED", shown);
			Assert.True(ChallengePopup.instance.audioSource.isPlaying);
			Assert.Contains("CoolTitle: NO TIPS NEEDED", Fixture.Run("wait 4", "show"));

			Fixture.Run("wait 4");
			// Lucky is already complete and Sorter is tried as well, yet the completed count stays
			// at 2.
			manager.TryCompleteChallenge("Lucky");
			manager.TryCompleteChallenge("Sorter");
			Assert.Equal(2, ObscuredPrefs.GetInt("ChallengesCompleted"));
			Assert.DoesNotContain("LUCKY GUESS", Fixture.Run("wait 1", "show"));

			Settle(s => s.Contains("LeaderboardRecordsPanel/"));
			Fixture.Run("wait 5", "click Done", "wait 1", "click OpenChallengesPage", "wait 1");
			// Takes every title line from the challenges page. Eight challenges are listed, and
			// the two completed ones come first with the latest first.
			string[] titles = Fixture.Run("show").Split('\n').Where(l => l.Contains("/CoolTitle: "))
				.Select(l => l.Substring(l.IndexOf(": ") + 2).Trim()).ToArray();
			Assert.Equal(8, titles.Length);
			Assert.Equal(new[] { "NO TIPS NEEDED", "LUCKY GUESS", "SPELLING BEE" }, titles.Take(3));
		}

		[Fact]
		public void StatisticsAreKeptAcrossLaunchesAndShownOnTheChallengesPage()
		{
			string data = Fixture.StartAtHome();
			OpenCodebreaker();
			Fixture.Run("click OpenChallengesPage", "wait 1");
			// The statistics panel stays hidden until at least one game has been played.
			Assert.False(UnityEngine.Object.FindObjectOfType<ChallengesPage>().StatsParent.activeSelf);
			Fixture.Run("click Close", "wait 1");
			CrackTheCode();
			Settle(s => s.Contains("LeaderboardRecordsPanel/"));

			Fixture.Relaunch(data);
			Fixture.Run("wait 6");
			OpenCodebreaker();
			string shown = Fixture.Run("click OpenChallengesPage", "wait 1", "show");
			Assert.Contains("RecordName: Games Played", shown);
			Assert.Contains("RecordName: Lowest Attempts - Numbers", shown);
			// Minigame statistics are keyed by the type's full name. "Best Score" must match the
			// highscore after the relaunch.
			float best = StatGatherScript.GetMinigameStat(typeof(CodebreakerMinigame).ToString()).StatList.Single(s => s.StatKey == "Best Score").Value;
			Assert.Equal(Codebreaker.GetHighscore(), best);
			// After a single game, the universal "Intel Collected" equals that game's best score.
			Assert.Equal(best, StatGatherScript.GetMinigameStat("Universal").StatList.Single(s => s.StatKey == "Intel Collected").Value);
		}

		[Fact]
		public void ScoresOfZeroOrFromASignedOutPlayerAreNotSent()
		{
			Fixture.StartAtHome();
			LocalSocialPlatform.AddScore(Board, "Alice", 500);
			OpenCodebreaker();
			// With no input for 60 s the round runs out of time with a score of 0, which is not
			// sent.
			Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 60");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Settle(shown => shown.Contains("YOU ARE NOT IN LEADERBOARDS"));
			Assert.DoesNotContain(Scores(Board), s => s.userID == Social.localUser.id);

			Fixture.Run("wait 5", "click Done", "wait 1");
			// Signed out before a winning round: the highscore still rises, but the score never
			// reaches the board.
			PlayGamesPlatform.Instance.SignOut();
			CrackTheCode();
			Fixture.Run("wait 2");
			Assert.True(Codebreaker.GetHighscore() > 0);
			Assert.Contains("YOU ARE NOT LOGGED IN TO\nGOOGLE PLAY GAMES", Fixture.Run("show"));
			// Signing in again lets Scores query the board and leaves the player signed in.
			Social.localUser.Authenticate(success => { });
			Assert.DoesNotContain(Scores(Board), s => s.userID == Social.localUser.id);
		}

		[Fact]
		public void TheLeaderboardPageTellsWhyItCouldNotLoad()
		{
			Fixture.StartAtHome();
			PlayGamesPlatform.Instance.SignOut();
			WelcomePage.ShowOnFirstTime = false;
			Fixture.Run("click Missions", "wait 1", "click ProfileButton", "wait 1", "click Leaderboards", "wait 1", "click CodebreakerLeaderboard", "wait 0.2");
			Assert.Contains("ErrorMessageText: YOU ARE NOT LOGGED IN TO\nGOOGLE PLAY GAMES", Fixture.Run("show"));

			Social.localUser.Authenticate(success => { });
			// An unreachable backend makes the page show CONNECTION FAILED instead of the sign-in
			// message; the finally block makes it reachable again.
			BackendServer.Reachable = false;
			try
			{
				Fixture.Run("click Close", "wait 1", "click CodebreakerLeaderboard", "wait 0.2");
				Assert.Contains("ErrorMessageText: CONNECTION FAILED", Fixture.Run("show"));
			}
			finally
			{
				BackendServer.Reachable = true;
			}

			Fixture.Run("click Close", "wait 1", "click CodebreakerLeaderboard", "wait 0.5");
			PlayGamesPlatform.Instance.SignOut();
			// Signing out 0.5 s into a load ends it with FAILED TO LOAD LEADERBOARD. The sign-in
			// afterwards restores the player for other tests.
			Settle(s => s.Contains("ErrorMessageText: FAILED TO LOAD LEADERBOARD"));
			Social.localUser.Authenticate(success => { });
		}

		[Fact]
		public void StatisticsMergeByTheirType()
		{
			string data = Fixture.StartHost();
			const string game = "Pages.Minigames.Codebreaker.CodebreakerMinigame";
			// The values 5, 3 and 8 give Increase a sum of 16, GetGreater 8 and GetLower 3.
			foreach (float value in new[] { 5f, 3f, 8f })
			{
				StatGatherScript.UpdateStat(game, "Sum", value, StatType.Increase);
				StatGatherScript.UpdateStat(game, "Most", value, StatType.GetGreater);
				StatGatherScript.UpdateStat(game, "Least", value, StatType.GetLower);
			}
			StatGatherScript.UpdateUniversalStats("Sum", 2f, StatType.Increase, true);

			Fixture.Relaunch(data);
			// After the relaunch the saved values load back in the order the stats were first
			// added: Sum, Most, Least.
			Assert.Equal(new[] { 16f, 8f, 3f }, StatGatherScript.GetMinigameStat(game).StatList.Select(s => s.Value));
			Assert.Equal(2f, StatGatherScript.GetMinigameStat("Universal").StatList.Single().Value);
		}
	}
}
