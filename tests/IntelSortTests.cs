/*
 * Drives IntelSort rounds through the console host as a player would. Each test starts a fresh
 * host, opens the choose-difficulty page, may retune the round on the debug page, plays with drags
 * on InputDetector, and then checks game components, HUD text from show, saved ObscuredPrefs and
 * saved statistics. The helpers run in that order: OpenChooseDifficulty, then Tune or Change, then
 * Play, then Sort, with Front, LoopPlays and SavedStat reading state along the way. Sort ends with
 * a 0.4 s wait so the sorted card can leave before the next step.
 */
using System;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Pages;
using Pages.Minigames;
using Pages.Minigames.IntelSort;
using Pages.Minigames.IntelSort.Cards;
using Pages.Minigames.IntelSort.Effects;
using StatGathering;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>IntelSort ("AIRFORCE") played from the missions page.</summary>
	public class IntelSortTests : IDisposable
	{
		/// <summary>
		/// The MinigameKey under which the saved statistics file this game's entries; SavedStat
		/// looks it up.
		/// </summary>
		private const string Minigame = "Pages.Minigames.IntelSort.IntelSortMinigame";

		/// <summary>The debug switch is static, as in the game: a test that turns it on turns it off.</summary>
		public void Dispose()
		{
			// xUnit builds a new instance for each test and disposes it afterwards, so every test
			// begins with the switch off even when Tune turned it on.
			IntelSortMinigameDebug.UseDebug = false;
		}

		[Fact]
		public void RoundIsSetUpFromThePresetOfTheChosenDifficulty()
		{
			// At IntelSort level 8, two increases reach HARD, whose preset the assertions below
			// check.
			OpenChooseDifficulty(8);
			Assert.Contains("DifficultyLabel: HARD", Fixture.Run("click IncreaseDifficulty", "click IncreaseDifficulty", "show"));
			IntelSortMinigame game = Play();

			var provider = game.GetComponent<CardsProvider>();
			Assert.True(provider.UseBombs);
			Assert.Equal(0.15f, provider.BombCardChance);
			Assert.Equal(2.5f, provider.BombDetonateDelay);
			Assert.Equal(10, provider.BombScorePenalty);
			Assert.Equal(4, provider.RegularCardTypesUsedAmount);
			Assert.Equal(40, provider.RegularCardsAmount);
			Assert.Equal(6, provider.NextSymbolAfter);
			Assert.Equal(60f, game.GetComponent<TimeManager>().StartTimeLimit);
			Assert.Equal(4, game.GetComponent<StreakManager>().StreakStartCap);
			Assert.Equal(1.5f, game.GetComponent<StreakManager>().StreakTimer);
			// The breakdown is read before any card is sorted, so these entries come from the
			// preset: a 60-point perfect bonus and a multiplier of 3.
			ScoreBreakdown.ScoreEntry[] entries = game.GetResult().ScoreBreakdown.entries;
			Assert.Equal(60, entries.Single(e => e.key == "Perfect Bonus").points);
			Assert.Equal(3, entries.Single(e => e.key == "Difficulty Multiplier").points);
			// "00:5" matches any time from 00:50 to 00:59, so the 60 s limit is already counting
			// once Play returns.
			Assert.Contains("TimeLeft: 00:5", Fixture.Run("show"));
		}

		[Fact]
		public void DealingKeepsTheQueueFullAndOnlyTheFrontCardPlays()
		{
			OpenChooseDifficulty();
			// With bomb chance at 1, every card dealt after the first is a plane; the toggle click
			// turns planes on for this preset.
			Tune("BombChanceSlider 1", "click UseBombsToggle");
			IntelSortMinigame game = Play();
			var cards = game.CardsQueue.Cards;
			Assert.Equal(4, cards.Count);
			Assert.IsType<RegularCard>(cards[0]);
			Assert.All(cards.Skip(1), card => Assert.IsType<BombCard>(card));
			// Deck numbers count down from the deck size, so the first card of a 20-card deck
			// carries 20.
			Assert.Equal(20, ((RegularCard)cards[0]).DeckNumber.Value);

			// The planes behind the front card wait past their 3 s fuse.
			Fixture.Run("wait 4");
			Assert.All(cards, card => Assert.Equal(CardResult.None, card.Result.Value));
			// Sorting the one regular card refills the queue to four, and with bomb chance 1 all
			// four are now planes.
			Sort(true);
			Assert.Equal(4, cards.Count);
			Assert.All(cards, card => Assert.IsType<BombCard>(card));
		}

		[Fact]
		public void NewSymbolsComeInOnlyAfterTheirShareOfCards()
		{
			OpenChooseDifficulty();
			// Intermediate has 30 cards; here the toggle leaves the round without planes, since
			// the loop below casts every queued card to RegularCard.
			Tune("click NextPreset", "click UseBombsToggle");
			IntelSortMinigame game = Play();
			string round = Fixture.Run("show");
			Assert.Contains("DragLeftCardsPreviews/Preview(Clone)/Label: TRIANGLE", round);
			Assert.DoesNotContain("SQUARE", round);
			for (int sorted = 0; sorted < 12; sorted++)
			{
				// Intermediate: 30 cards, a third symbol from the 8th card on.
				foreach (RegularCard card in game.CardsQueue.Cards)
				{
					// Deck numbers count down from 30, so DeckNumber 30 is the 1st card dealt and
					// 23 is the 8th.
					int dealt = 30 - card.DeckNumber.Value + 1;
					string symbol = card.GetComponent<RegularCardVisual>().Pieces[0].Symbol.sprite.name;
					// Only the first two symbols are allowed until the 8th card, and the first
					// three from then on; with DeckNumber 23, dealt is 8 and index 2 becomes
					// allowed.
					Assert.InRange(Array.IndexOf(Example.IntelSortArea.Symbols, symbol), 0, dealt < 8 ? 1 : 2);
				}
				Sort(true);
			}
		}

		[Fact]
		public void SortingByDraggingJudgesTheSideTheCardIsDroppedOn()
		{
			OpenChooseDifficulty();
			IntelSortMinigame game = Play();
			Card first = Front();
			// A vertical drag sorts nothing: the same card stays in front with no result.
			Fixture.Run("drag InputDetector 0 -150", "wait 0.5");
			Assert.Same(first, Front());
			Assert.Equal(CardResult.None, first.Result.Value);

			Sort(true);
			Assert.Equal(CardResult.Success, first.Result.Value);
			Assert.NotSame(first, Front());
			Card second = Front();
			Sort(false);
			Assert.Equal(CardResult.Failure, second.Result.Value);
			// The wrong sort shows BAD INTEL but takes nothing away, so the one correct card's 3
			// points remain.
			Assert.Contains("StatusLabel/Text: BAD INTEL", Fixture.Run("show"));
			Assert.Equal(3, game.GetComponent<ScoreManager>().Score.Value);
		}

		[Fact]
		public void PlanesAreDefusedOnlyBySwipingThemFarIntoTheirArea()
		{
			OpenChooseDifficulty();
			// Two NextPreset clicks pick the third preset, whose planes cost 10 points; bomb
			// chance 1 makes every card after the first a plane.
			Tune("click NextPreset", "click NextPreset", "BombChanceSlider 1");
			IntelSortMinigame game = Play();
			var score = game.GetComponent<ScoreManager>();
			Sort(true);
			Assert.Equal(3, score.Score.Value);

			var plane = (BombCard)Front();
			Assert.True(TickSoundPlays(plane));
			// A 180-unit vertical drag fails while the 250-unit one below succeeds, so distance
			// decides whether a plane is defused.
			Fixture.Run("drag InputDetector 0 180", "wait 1");
			Assert.Equal(CardResult.Failure, plane.Result.Value);
			// The 10-point hit takes the score from 3 to 0, not to -7.
			Assert.Equal(0, score.Score.Value);
			Assert.Contains("StatusLabel/Text: HIT -10", Fixture.Run("show"));

			plane = (BombCard)Front();
			Fixture.Run("drag InputDetector 0 250", "wait 0.5");
			Assert.Equal(CardResult.Success, plane.Result.Value);

			// In front for 0.2 s already; its fuse is 2.5 s.
			plane = (BombCard)Front();
			Fixture.Run("wait 2.1");
			Assert.Equal(CardResult.None, plane.Result.Value);
			// 0.2 + 2.1 = 2.3 s is short of the 2.5 s fuse; another 0.4 s makes 2.7 s, so the
			// plane goes off and its tick stops.
			Fixture.Run("wait 0.4");
			Assert.Equal(CardResult.Failure, plane.Result.Value);
			Assert.False(TickSoundPlays(plane));
		}

		[Fact]
		public void CardsScoreMoreWhileAStreakShowsAndTheClockStopsWhilePaused()
		{
			OpenChooseDifficulty();
			IntelSortMinigame game = Play();
			var score = game.GetComponent<ScoreManager>();
			var streak = game.GetComponent<StreakManager>();
			Sort(true);
			Sort(true);
			// Two correct sorts give no streak yet; the third makes it 3.
			Assert.Equal(0, streak.Streak.Value);
			Sort(true);
			Assert.Equal(3, streak.Streak.Value);
			Sort(true);
			// Each card scores 3, so three give 9; the fourth, sorted while the streak shows, adds
			// 6 to make 15.
			Assert.Equal(15, score.Score.Value);
			Sort(false);
			Fixture.Run("wait 0.3");
			Assert.Equal(0, streak.Streak.Value);
			// The wrong sort clears the streak but keeps the score.
			Assert.Equal(15, score.Score.Value);

			Sort(true);
			Sort(true);
			Sort(true);
			Assert.Equal(3, streak.Streak.Value);
			// With no sort for 2.1 s, the streak of 3 lapses to 0.
			Fixture.Run("wait 2.1");
			Assert.Equal(0, streak.Streak.Value);

			var time = game.GetComponent<TimeManager>();
			float left = time.TimeLeft.Value;
			Fixture.Run("click PauseButton", "wait 2");
			// While paused the clock stays exactly where it was; after resuming for 1 s it loses
			// about 1 s, within 0.95 to 1.1.
			Assert.Equal(left, time.TimeLeft.Value);
			Fixture.Run("click ResumeButton", "wait 1");
			Assert.InRange(time.TimeLeft.Value, left - 1.1f, left - 0.95f);
		}

		[Fact]
		public void ClearingEveryCardInTimeWinsWithTheBreakdownHighscoreStatsAndChallenges()
		{
			OpenChooseDifficulty();
			IntelSortMinigame game = Play();
			var score = game.GetComponent<ScoreManager>();
			// Sorting every card correctly until the state leaves Playing clears the deck in time.
			while (game.State.Value == MinigameState.Playing)
			{
				Sort(true);
			}
			// The S key then takes the finished round to the result page.
			Fixture.Run("key S", "wait 0.5");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			// The 60 sorted points are the 20 cards at 3 each, matching the 20 Cards Sorted saved
			// below.
			Assert.Equal(60, score.CardSortedScore);
			Assert.Equal(51, score.CardStreakScore);

			string result = Fixture.Run("show");
			int total = ObscuredPrefs.GetInt("Highscore_IntelSort");
			Assert.Contains("scoreText: " + total, result);
			Assert.Contains("PERFECT BONUS", result);
			// What remains after card points, streak points and a further 20 is the time part,
			// expected to be even and between 80 and 100.
			int time = total - 60 - 51 - 20;
			Assert.InRange(time, 80, 100);
			Assert.Equal(0, time % 2);
			Assert.Equal(total, ObscuredPrefs.GetInt("IntelSortMinigame_Experience"));
			Assert.True(ObscuredPrefs.GetBool("Challenges/IntelSortPerfectGame", false));
			Assert.True(ObscuredPrefs.GetBool("Challenges/IntelSort20x", false));
			// One perfect game from a fresh player leaves the combo at 1.
			Assert.Equal(1, ObscuredPrefs.GetInt("SortCombo"));
			Assert.Equal(1f, SavedStat("Games Played"));
			Assert.Equal(20f, SavedStat("Cards Sorted"));
		}

		[Fact]
		public void RunningOutOfTimeLosesWithNothingScored()
		{
			OpenChooseDifficulty();
			Tune("TimeLeftSlider 5");
			Play();
			Sort(true);
			// With a 5 s limit, one correct sort and 5 s of waiting end the round on time, and
			// scoreText 0 shows that the sorted card earns nothing on a loss.
			Fixture.Run("wait 5", "key S", "wait 0.5");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.Contains("scoreText: 0", Fixture.Run("show"));
			Assert.Equal(0, ObscuredPrefs.GetInt("Highscore_IntelSort"));
			Assert.Equal(0, ObscuredPrefs.GetInt("IntelSortMinigame_Experience"));
			Assert.False(ObscuredPrefs.GetBool("Challenges/IntelSortPerfectGame", false));
			Assert.Equal(1f, SavedStat("Games Played"));
		}

		[Fact]
		public void PerfectRoundsInARowCompleteThePerfectionistAndAWrongSortStartsAgain()
		{
			// A player whose last four rounds were perfect wins.
			Fixture.StartHost();
			// The combo is written after the fresh start, so it lands on the new data folder
			// before this fifth round is played.
			ObscuredPrefs.SetInt("SortCombo", 4);
			Fixture.Run("wait 6", "click Missions", "wait 1", "click ForwardButton", "wait 1", "click IntelSortButton/Button", "wait 1");
			// With two regular cards, two sorts finish the round.
			Tune("RegularCardAmountSlider 2");
			Play();
			Sort(true);
			Sort(true);
			Assert.True(ObscuredPrefs.GetBool("Challenges/IntelSortPerfectionist", false));
			// This perfect round raises the combo from 4 to 5 and completes the Perfectionist
			// challenge.
			Assert.Equal(5, ObscuredPrefs.GetInt("SortCombo"));

			Fixture.Run("key S", "wait 0.5", "click Done", "wait 1");
			// UseDebug is still on from Tune, so this round again has two cards; the wrong sort
			// makes it imperfect, and both counters drop to 0.
			Play();
			Sort(false);
			Fixture.Run("wait 0.3");
			Sort(true);
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.Equal(0, ObscuredPrefs.GetInt("SortCombo"));
			Assert.Equal(0, ObscuredPrefs.GetInt("IntelSortPerfectGameStreak"));
		}

		[Fact]
		public void HudSoundsAndEffectsFollowTheRound()
		{
			OpenChooseDifficulty();
			// A 12 s limit makes TimeLeft read 00:1x and lets the low-time flash start within the
			// test.
			Tune("TimeLeftSlider 12");
			IntelSortMinigame game = Play();
			var effects = game.GetComponent<IntelSortEffects>();
			string hud = Fixture.Run("show");
			Assert.Contains("IntelSort(Clone)/Score: 0", hud);
			Assert.Contains("IntelSort(Clone)/TimeLeft: 00:1", hud);
			Assert.Contains("IntelSort(Clone)/Streak: 0 streak", hud);
			Assert.Contains("DragLeftCardsPreviews/Preview(Clone)/Label: STAR", hud);
			Assert.Contains("DragRightCardsPreviews/Preview(Clone)/Label: CIRCLE", hud);

			Sort(true);
			Sort(true);
			Sort(true);
			hud = Fixture.Run("show");
			Assert.Contains("IntelSort(Clone)/Score: 9", hud);
			Assert.Contains("IntelSort(Clone)/Streak: 3 streak", hud);
			Assert.Contains("StatusLabel/Text: 3 STREAK!", hud);
			Assert.True(game.GetComponentInChildren<Pages.Minigames.IntelSort.UI.StatusLabel>().GetComponent<Animator>().GetBool("Streak"));
			Assert.True(effects.fireEffect.fireActive);
			Assert.True(effects.fireEffect.GetComponent<RawImage>().enabled);
			Assert.True(LoopPlays(game.GetComponent<StreakAudio>().FireAudio.clip));

			Color calm = effects.backgroundOverlay.GetComponent<Image>().color;
			Sort(false);
			// A wrong sort tints the overlay and shakes the cockpit; 1 s later both are back, and
			// the lost streak stops the fire and its loop.
			Assert.NotEqual(calm, effects.backgroundOverlay.GetComponent<Image>().color);
			Assert.True(effects.cockpit.turbulence > 0f);
			Fixture.Run("wait 1");
			Assert.Equal(calm, effects.backgroundOverlay.GetComponent<Image>().color);
			Assert.Equal(0f, effects.cockpit.turbulence);
			Assert.False(effects.fireEffect.fireActive);
			Assert.False(LoopPlays(game.GetComponent<StreakAudio>().FireAudio.clip));

			Assert.False(effects.lowTimeEffect.flashEffect.enabled);
			// After 1.6 s of sorting and 5 s of waiting, at most about 5.4 of the 12 s remain, and
			// the low-time flash is on.
			Fixture.Run("wait 4");
			Assert.True(effects.lowTimeEffect.flashEffect.enabled);
			Assert.False(effects.lowTimeEffect.flashEffectRenderer.cull);
		}

		[Fact]
		public void DebugPagePicksAPresetAndTunesTheNextRound()
		{
			OpenChooseDifficulty();
			string page = Fixture.Run("click OpenDebug", "wait 1", "show");
			Assert.Contains("TitleText: INTEL SORT DEBUG", page);
			Assert.Contains("CurrentPresetText: Beginner", page);
			Assert.Contains("UseDebugToggle/Label: Use Debug [ ]", page);
			// Four NextPreset clicks step from Beginner to Veteran, whose labels show a 15-point
			// plane penalty and bombs on.
			page = Fixture.Run("click NextPreset", "click NextPreset", "click NextPreset", "click NextPreset", "show");
			Assert.Contains("CurrentPresetText: Veteran", page);
			Assert.Contains("Bomb Score Penalty: 15", page);
			Assert.Contains("UseBombsToggle/Label: Use Bombs [x]", page);
			// Change passes the toggle click through as a host command, since its first word does
			// not end in Slider.
			page = Change("RegularCardAmountSlider 7", "click UseDebugToggle", "show");
			Assert.Contains("RegularCardAmountText: Regular Card Amount: 7", page);
			Assert.Contains("UseDebugToggle/Label: Use Debug [x]", page);

			Fixture.Run("click BackButton", "wait 1");
			IntelSortMinigame game = Play();
			var provider = game.GetComponent<CardsProvider>();
			// The debug page's values carry into the round: the slider's 7 cards, the penalty of
			// 15 and the streak cap of 5.
			Assert.Equal(7, provider.RegularCardsAmount);
			Assert.Equal(15, provider.BombScorePenalty);
			Assert.Equal(5, game.GetComponent<StreakManager>().StreakStartCap);
		}

		/// <summary>A new player (or one at the given IntelSort level) on IntelSort's choose-difficulty page.</summary>
		private static void OpenChooseDifficulty(int level = 1)
		{
			Fixture.StartHost();
			// Written after StartHost, so it lands in the new player's data folder before the
			// missions pages are opened.
			ObscuredPrefs.SetInt("IntelSortMinigame_Level", level);
			// The 6 s wait plays the splash up to the home page, as Fixture.StartAtHome does; the
			// 1 s waits let each page open.
			Fixture.Run("wait 6", "click Missions", "wait 1", "click ForwardButton", "wait 1", "click IntelSortButton/Button", "wait 1");
		}

		/// <summary>
		/// From choose difficulty: the debug page, the given changes (host commands, or a slider's
		/// name and value), the debug switch on, and back.
		/// </summary>
		private static void Tune(params string[] changes)
		{
			Fixture.Run("click OpenDebug", "wait 1");
			Change(changes);
			// The debug switch is clicked after the changes and turns UseDebug on; Dispose turns
			// it off again.
			Fixture.Run("click UseDebugToggle", "click BackButton", "wait 1");
		}

		/// <summary>Runs the changes on the debug page: host commands, or a slider's name and value.</summary>
		private static string Change(params string[] changes)
		{
			string answer = string.Empty;
			foreach (string change in changes)
			{
				string[] words = change.Split(' ');
				// A first word ending in Slider becomes the drag SetSlider builds, offset from the
				// slider's middle by (value - min) / (max - min) - 0.5 of its width, so the
				// maximum lies half a width to the right. Any other line runs unchanged, and
				// InvariantCulture parses "0.5" in any locale.
				answer = words[0].EndsWith("Slider") ? Fixture.Run(Fixture.SetSlider(words[0], float.Parse(words[1], CultureInfo.InvariantCulture))) : Fixture.Run(change);
			}
			return answer;
		}

		/// <summary>From choose difficulty: start, the tutorial, the countdown; the round is playing.</summary>
		private static IntelSortMinigame Play()
		{
			// The first StartMinigame click leads to the tutorial and the second starts the
			// countdown, which the 4.5 s wait outlasts.
			Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 4.5");
			var game = Object.FindObjectOfType<IntelSortMinigame>();
			Assert.Equal(MinigameState.Playing, game.State.Value);
			return game;
		}

		private static Card Front()
		{
			// The card at the head of the queue, the only one a drag acts on.
			return Object.FindObjectOfType<IntelSortMinigame>().CardsQueue.Peek.Value;
		}

		/// <summary>Drags the front card to the side of its symbol, or to the other side, and lets it go.</summary>
		private static void Sort(bool right)
		{
			// Sort drags left when the card wants left and right is true, or when it wants right
			// and right is false: for a DragLeft card, Sort(true) drags -120 and Sort(false) drags
			// +120.
			bool left = ((RegularCard)Front()).RequiredAction == RegularCardAction.DragLeft;
			// The 0.4 s wait lets the sorted card leave, so the next Front is a new card.
			Fixture.Run(left == right ? "drag InputDetector -120 0" : "drag InputDetector 120 0", "wait 0.4");
		}

		private static bool TickSoundPlays(BombCard plane)
		{
			return LoopPlays(plane.GetComponent<BombCardAudio>().TickAudio.clip);
		}

		private static bool LoopPlays(AudioClip clip)
		{
			// True only if some AudioSource on AudioMasterSystem is looping this clip and is
			// playing now.
			return Example.Program.Find("AudioMasterSystem").GetComponents<AudioSource>().Any(s => s.loop && s.clip == clip && s.isPlaying);
		}

		private static float SavedStat(string key)
		{
			var saved = JsonUtility.FromJson<StatGatherScript>(ObscuredPrefs.GetString("StatGatherScript"));
			// The saved statistics are read back as a StatGatherScript through JsonUtility; First
			// throws if this minigame or the stat key has no entry.
			return saved.ListOfStats.First(s => s.MinigameKey == Minigame).StatList.First(s => s.StatKey == key).Value;
		}
	}
}
