/*
 * Drives the TestPages scene through the Fixture command runner (click, drag, key, wait, show) and
 * checks page links, the Transmission round's setup, marker dragging, scoring, time-outs and the
 * debug tuning panel. Each test gets a fresh host from the constructor, and Dispose puts the
 * static tuning values back and reseeds the random generator. The private helpers find the running
 * game, read each bar's links through reflection, measure marker offsets, drag markers in steps
 * and read the posted leaderboard score.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Leaderboard;
using Pages;
using Pages.Minigames;
using Pages.Minigames.Codebreaker;
using Pages.Minigames.Transmission;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Tests
{
	/// <summary>The test pages scene and Transmission played through it.</summary>
	public class TestPagesTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts its own TestPages host
		/// and runs a one-second wait before its body.
		/// </summary>
		public TestPagesTests()
		{
			Fixture.StartHost("TestPages");
			Fixture.Run("wait 1");
		}

		/// <summary>
		/// The tuning panel's settings are statics: each test leaves the defaults (and no seed) behind.
		/// </summary>
		public void Dispose()
		{
			// Reseeding from the tick count undoes the fixed seed of the drag test, so later tests
			// get varied bar layouts.
			UnityEngine.Random.InitState(Environment.TickCount);
			TransmissionGameModifier.NumberOfTuners = 5;
			TransmissionGameModifier.MaxNumberOfAffectedTuners = 2;
			TransmissionGameModifier.GameLength = 60f;
			TransmissionGameModifier.SignalStrenghtForScoreing = 0.4f;
			TransmissionGameModifier.PointsPerSecondOfStrongSignal = 3f;
		}

		[Fact]
		public void TestPagesLinkAndOpenTheirMinigamesAtBeginner()
		{
			Assert.IsType<Page1>(Fixture.TopPage());
			Fixture.Run("click Page3Button", "wait 1");
			Assert.IsType<Page3>(Fixture.TopPage());
			Fixture.Run("click Page4Button", "wait 1");
			Assert.IsType<Page4>(Fixture.TopPage());
			Fixture.Run("click BackButton", "wait 1");
			Assert.IsType<Page3>(Fixture.TopPage());

			// Page2Button opens Codebreaker: a countdown page first, then the minigame page after
			// four more seconds.
			Fixture.Run("click Page2Button", "wait 0.5");
			Assert.IsType<MinigameCountdownPage>(Fixture.TopPage());
			Fixture.Run("wait 4");
			Assert.IsType<MinigamePage>(Fixture.TopPage());
			Assert.Equal(MinigameDifficulty.Beginner, UnityEngine.Object.FindObjectOfType<CodebreakerMinigame>()._difficulty);
			Fixture.Run("click PauseButton", "click ExitButton", "wait 1");
			Assert.IsType<Page3>(Fixture.TopPage());

			Fixture.Run("click Page1Button", "wait 0.5");
			Assert.IsType<MinigameCountdownPage>(Fixture.TopPage());
			Fixture.Run("wait 4");
			TransmissionMinigame game = Game();
			Assert.Equal(MinigameDifficulty.Beginner, game._difficulty);
			Assert.Equal(MinigameState.Playing, game.State.Value);
			// Sixty-one seconds outlasts the default 60-second GameLength, so the round ends and
			// the result page shows.
			Fixture.Run("wait 61");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Fixture.Run("key S", "wait 5", "click Done", "wait 1");
			Assert.IsType<Page3>(Fixture.TopPage());
		}

		/// <summary>
		/// With the defaults there are five bars, each marker within 155 of its target, and at most
		/// two links per bar, to distinct other bars, with a multiplier from the factor list.
		/// </summary>
		[Fact]
		public void SetUpSpawnsLinkedBarsWithinTheirRangeAndResetsMeterAndTimer()
		{
			TransmissionMinigame game = Play();
			RegulatorBar[] bars = Bars(game);
			Assert.Equal(new[] { "Regulator bar 0", "Regulator bar 1", "Regulator bar 2", "Regulator bar 3", "Regulator bar 4" }, bars.Select(b => b.name));
			float[] factors = { -2f, -1.5f, -1f, -0.5f, 0.5f, 1f, 1.5f, 2f };
			foreach (RegulatorBar bar in bars)
			{
				Assert.InRange(X(bar), -154.99f, 154.99f);
				RegulatorBarConnections[] links = Links(bar);
				Assert.InRange(links.Length, 0, 2);
				Assert.Equal(links.Length, links.Select(l => l.target).Distinct().Count());
				Assert.All(links, l => Assert.Contains(l.target, bars.Where(b => b != bar)));
				Assert.All(links, l => Assert.Contains(l.movementMultiplier, factors));
			}
			// The bonus marker sits at SignalStrenghtForScoreing, 0.4 by default.
			Assert.Equal(0.4f, game.QualityMeter.BonusPointsQuality.fillAmount, 3);
			float distance = bars.Sum(b => Mathf.Abs(X(b)));
			// The signal fill is 1 minus the summed offsets over 5 × 155; for example, a total
			// offset of 310 gives 1 − 310/775 = 0.6.
			Assert.Equal(1 - distance / (5 * 155f), game.QualityMeter.SignalMarker.fillAmount, 3);
			Assert.InRange(game.TimerBackground.fillAmount, 0.001f, 0.1f);
			// Play waits through the countdown, so a few seconds of the 60 have already run.
			Assert.InRange(game.TimeLeft.Value, 55f, 59.9f);
		}

		[Fact]
		public void DraggingAMarkerMovesItsLinkedBarsByTheirFactorAndStopsAtTheEdge()
		{
			// Seed 8 fixes the layout, so a bar with a one-way link exists on every run.
			UnityEngine.Random.InitState(8);
			RegulatorBar[] bars = Bars(Play());
			// The link's target must not link back, so the expected positions depend only on a's
			// own links.
			RegulatorBar a = bars.First(b => Links(b).Any(l => !Links(l.target).Any(back => back.target == b)));
			RegulatorBarConnections link = Links(a).First(l => !Links(l.target).Any(back => back.target == a));
			// d points toward the centre, so a itself never reaches an edge.
			float d = X(a) < 0 ? 10f : -10f;
			// The linked bar waits at the edge its move goes toward, so the move wraps it.
			MoveTo(link.target, 150f * Mathf.Sign(link.movementMultiplier * d));

			float[] before = bars.Select(X).ToArray();
			Drag(a, d);
			for (int i = 0; i < bars.Length; i++)
			{
				RegulatorBarConnections moved = Links(a).FirstOrDefault(l => l.target == bars[i]);
				// a moves by d, unlinked bars stay, and linked bars move by multiplier × d,
				// wrapped into the range.
				float expected = bars[i] == a ? before[i] + d : moved == null ? before[i] : Wrap(before[i] + moved.movementMultiplier * d);
				Assert.Equal(expected, X(bars[i]), 2);
			}
			// For example, a target at 150 with multiplier 1.5 and d = 10 reaches 165 and wraps to
			// 165 − 310 = −145.
			Assert.Equal(before[Array.IndexOf(bars, link.target)] + link.movementMultiplier * d - 310f * Mathf.Sign(link.movementMultiplier * d), X(link.target), 2);

			// With a at 150, a further +10 drag would pass the edge, so nothing moves, linked bars
			// included.
			MoveTo(a, 150f);
			before = bars.Select(X).ToArray();
			Drag(a, 10f);
			Assert.Equal(before, bars.Select(X).ToArray());
		}

		[Fact]
		public void PointsBuildInRangeATunedSignalWinsWithItsBonusesAndIsPosted()
		{
			// Lowering the link cap lets MoveTo set each bar without shifting the others.
			Fixture.Run("click TransmissionDebug", "wait 1", "click MaxNumberOfAffectedTunersVCU/Decrease", "click MaxNumberOfAffectedTunersVCU/Decrease", "click BackButton", "wait 1");
			TransmissionMinigame game = Play();
			RegulatorBar[] bars = Bars(game);

			// Each bar 100 off: 500 in total, beyond 0.4 x 155 x 5 = 310.
			foreach (RegulatorBar bar in bars)
			{
				MoveTo(bar, 100f);
			}
			float points = Points(game);
			Fixture.Run("wait 2");
			Assert.Equal(points, Points(game));

			// Each bar 20 off: 100 in total, in range, not tuned.
			foreach (RegulatorBar bar in bars)
			{
				MoveTo(bar, 20f);
			}
			points = Points(game);
			Fixture.Run("wait 2");
			// Two seconds in range earns about 3 points per second × 2 = 6, the default
			// PointsPerSecondOfStrongSignal.
			Assert.InRange(Points(game) - points, 5f, 7f);

			foreach (RegulatorBar bar in bars)
			{
				// With every marker on its target the signal is tuned and the round ends at once.
				MoveTo(bar, 0f);
			}
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			// The total is the counted points plus a 20-point bonus plus 3 per second left; for
			// example, 30 points with 40.2 s left gives 30 + 20 + 121 = 171.
			int total = Mathf.RoundToInt(Points(game)) + 20 + Mathf.RoundToInt(3 * game.TimeLeft.Value);
			Fixture.Run("key S", "wait 5");
			Assert.Contains("scoreText: " + total, Fixture.Run("show"));
			Assert.Contains("Points: +20", Fixture.Run("show"));
			Assert.Equal(total, BestPosted());
		}

		[Fact]
		public void RunningOutOfTimeLosesWithNoScoreAndPostsNothing()
		{
			// Three decrements shorten the round, so it runs out within the waits below.
			Fixture.Run("click TransmissionDebug", "wait 1", "click GameLengthVCU/Decrease", "click GameLengthVCU/Decrease", "click GameLengthVCU/Decrease", "click BackButton", "wait 1");
			TransmissionMinigame game = Play();
			Fixture.Run("wait 5", "click PauseButton");
			float left = game.TimeLeft.Value;
			Fixture.Run("wait 5");
			// While paused, TimeLeft does not move.
			Assert.Equal(left, game.TimeLeft.Value);
			Fixture.Run("click ResumeButton", "wait 5");
			Assert.Equal(MinigameState.Playing, game.State.Value);
			Fixture.Run("wait 5");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.False(game.GetResult().Success);
			Fixture.Run("key S", "wait 5");
			Assert.Contains("scoreText: 0", Fixture.Run("show"));
			// A lost round posts no score.
			Assert.Null(BestPosted());
		}

		[Fact]
		public void DebugPagePanelTunesTheNextRoundWithinItsLimits()
		{
			Fixture.Run("click TransmissionDebug", "wait 1");
			Assert.IsType<TranssmisionDebugPage>(Fixture.TopPage());
			Assert.Contains("TitleText: Transsmision DEBUG", Fixture.Run("show"));
			// The shown values stop at the panel's limits: four decrements from 5 tuners leave 2,
			// and four increments from 2 links leave 3.
			for (int i = 0; i < 4; i++)
			{
				Fixture.Run("click NumberOfTunersVCU/Decrease", "click MaxNumberOfAffectedTunersVCU/Increase", "click GameLengthVCU/Decrease");
			}
			string shown = Fixture.Run("show");
			Assert.Contains("NumberOfTunersVCU/Value: 2", shown);
			Assert.Contains("MaxNumberOfAffectedTunersVCU/Value: 3", shown);
			Assert.Contains("GameLengthVCU/Value: 15", shown);
			// Hiding the window drops its controls from the shown text; showing it again keeps the
			// value set.
			Fixture.Run("click HideModificationWindowButton");
			Assert.DoesNotContain("NumberOfTunersVCU", Fixture.Run("show"));
			Fixture.Run("click ShowModificationWindowButton");
			Assert.Contains("NumberOfTunersVCU/Value: 2", Fixture.Run("show"));
			Fixture.Run("click BackButton", "wait 1");

			TransmissionMinigame game = Play();
			RegulatorBar[] bars = Bars(game);
			Assert.Equal(2, bars.Length);
			// Three links asked for, but a bar can only link the one other bar.
			Assert.All(bars, b => Assert.InRange(Links(b).Length, 0, 1));
			// Play has already used up part of the 15-second round.
			Assert.InRange(game.TimeLeft.Value, 10f, 14.9f);
		}

		/// <summary>Opens Transmission from the first test page and plays through the countdown.</summary>
		private static TransmissionMinigame Play()
		{
			// The 4.5-second wait covers the countdown page.
			Fixture.Run("click Page1Button", "wait 4.5");
			TransmissionMinigame game = Game();
			Assert.Equal(MinigameState.Playing, game.State.Value);
			return game;
		}

		private static TransmissionMinigame Game()
		{
			// This returns null once no Transmission game is active, which is what ends MoveTo's
			// loop after a round finishes.
			return UnityEngine.Object.FindObjectOfType<TransmissionMinigame>();
		}

		private static RegulatorBar[] Bars(TransmissionMinigame game)
		{
			return game.RegulatorBarsParent.GetComponentsInChildren<RegulatorBar>();
		}

		private static RegulatorBarConnections[] Links(RegulatorBar bar)
		{
			// The links live in a private field; a bar with none yields null, which becomes an
			// empty array.
			FieldInfo field = typeof(RegulatorBar).GetField("_listOfConnectionsFromThisBar", BindingFlags.Instance | BindingFlags.NonPublic);
			return (RegulatorBarConnections[])field.GetValue(bar) ?? new RegulatorBarConnections[0];
		}

		/// <summary>A marker's distance from its target (the prefab's targets sit at x 0).</summary>
		private static float X(RegulatorBar bar)
		{
			return bar.Marker.transform.localPosition.x - bar.TargetMarkerPosition.transform.localPosition.x;
		}

		private static float Wrap(float x)
		{
			// The range is 310 wide; for example, 160 wraps to −150 and −155 wraps to 155.
			return x >= 155f ? x - 310f : x <= -155f ? x + 310f : x;
		}

		private static float Points(TransmissionMinigame game)
		{
			return float.Parse(game.PointsCounter.text, CultureInfo.InvariantCulture);
		}

		private static void Drag(RegulatorBar bar, float dx)
		{
			// A drag must print nothing, so any output from the runner fails the test.
			Assert.Equal(string.Empty, Fixture.Run(string.Format(CultureInfo.InvariantCulture, "drag {0}/Marker {1} 0", bar.name, dx)));
		}

		/// <summary>Drags a marker to the x, in moves short enough to follow the finger.</summary>
		private static void MoveTo(RegulatorBar bar, float x)
		{
			// The loop also stops if the round ends mid-move, and it drags in steps of at most 100
			// until the marker is within 0.01.
			while (Game() != null && Mathf.Abs(X(bar) - x) > 0.01f)
			{
				Drag(bar, Mathf.Clamp(x - X(bar), -100f, 100f));
			}
		}

		/// <summary>The player's best score on the Transmission leaderboard, or null.</summary>
		private static long? BestPosted()
		{
			IScore[] scores = null;
			// The scores are read right after LoadScores, so its callback has to run before the
			// call returns.
			Social.LoadScores(LeaderboardSelector.GetLeaderboardIDTransmission(), s => scores = s);
			IScore mine = scores.FirstOrDefault(s => s.userID == Social.localUser.id);
			return mine == null ? (long?)null : mine.value;
		}
	}
}
