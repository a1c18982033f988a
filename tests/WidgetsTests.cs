/*
 * Drives the Widgets scene's test and debug widgets through Fixture commands (gui buttons,
 * sliders, keys, clicks and waits) and checks what each one changes. The tests cover the score
 * counter, the challenge popup, IntelSort effects and sliders, the mission display, mission badges
 * from saved prefs, the countdown, the rotator and the map decoder's blur material. Each test
 * starts a fresh host with the welcome page turned off. Play walks from home into a running
 * minigame.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Pages;
using Pages.Minigames;
using Pages.Minigames.IntelSort;
using Pages.Minigames.IntelSort.Cards;
using Pages.Minigames.IntelSort.Effects;
using Pages.Minigames.MapDecoder.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>The test and debug widgets of the "Widgets" scene (issue 16).</summary>
	public class WidgetsTests
	{
		public WidgetsTests()
		{
			Fixture.StartHost("Widgets");
			// Turned off so the first-time welcome page does not open during these tests.
			WelcomePage.ShowOnFirstTime = false;
		}

		/// <summary>From home to the minigame's round: its choose-difficulty page, start, the tutorial, the countdown.</summary>
		private static void Play(string minigameButton)
		{
			// StartMinigame is clicked twice, once on the choose-difficulty page and once on the
			// tutorial, then the 4.5-second wait covers the countdown.
			Fixture.Run("click Missions", "wait 1", "click " + minigameButton, "wait 1", "click StartMinigame", "wait 1", "click StartMinigame", "wait 4.5");
		}

		[Fact]
		public void ScoreCounterTestRunsTheTestBreakdownToItsTotal()
		{
			// No score text exists until the breakdown runs.
			Assert.DoesNotContain("scoreText: ", Fixture.Run("show"));
			Assert.Contains("ScoreCounter/scoreCanvasGroup/scoreText: 300", Fixture.Run("gui Run breakdown", "wait 5", "show"));
		}

		[Fact]
		public void ChallengePopupTestSlidesTheChallengeInAndRecordsIt()
		{
			var popup = Object.FindObjectOfType<ChallengePopup>();
			Fixture.Run("key Space", "wait 1.2");
			// A negative anchored y after 1.2 seconds means the popup has slid in.
			Assert.True(popup.popupContainerTransform.anchoredPosition.y < 0f);
			Assert.Contains("challengeContainerTransform/ChallengeElementPrefab(Clone)(Clone)/CoolTitle: SPELLING BEE", Fixture.Run("show"));
			// The challenge is recorded as a true bool under "Challenges/" plus its definition's
			// name.
			Assert.True(ObscuredPrefs.GetBool("Challenges/" + popup.GetComponent<ChallengePopupTest>().challengeDef.name, false));
		}

		[Fact]
		public void IntelSortEffectsTestSetsTheEffectStateAndTheLowTimeFlag()
		{
			Play("IntelSortButton/Button");
			var effects = Object.FindObjectOfType<IntelSortEffects>();
			Fixture.Run("click PauseButton", "gui Streak");
			Assert.True(effects.fireEffect.fireActive);
			Fixture.Run("gui Default", "gui Toggle Time low");
			Assert.False(effects.fireEffect.fireActive);
			Assert.True(effects.lowTimeEffect.flashEffect.enabled);
		}

		[Fact]
		public void IntelSortSlidersShowAndChangeTheirValuesOnTheGameAndItsCardPrefabs()
		{
			Play("IntelSortButton/Button");
			var game = Object.FindObjectOfType<IntelSortMinigame>();
			var provider = game.GetComponent<CardsProvider>();
			Assert.Contains("CardDragSpeedSlider/Label: Pickup speed 15", Fixture.Run("show"));
			// The sliders take milliseconds for the timers: 500 becomes a 0.5 s streak timer, 1200
			// a 1.2 s failure delay and 4000 a 4 s detonate delay.
			Fixture.Run(Fixture.SetSlider("CardDragSpeedSlider", 30f));
			Fixture.Run(Fixture.SetSlider("StreakTimerSlider", 500f));
			Fixture.Run(Fixture.SetSlider("CardFailureTimerSlider", 1200f));
			Fixture.Run(Fixture.SetSlider("BombCardDetonateDelaySlider", 4000f));
			Fixture.Run(Fixture.SetSlider("RegularCardTypesUsedAmountSlider", 4f));
			Assert.Contains("CardDragSpeedSlider/Label: Pickup speed 30", Fixture.Run("show"));
			// The values land on both card prefabs, not just on cards already dealt.
			Assert.Equal(30f, provider.RegularCardPrefab.GetComponent<CardAnimator>().DragAnimationSpeed);
			Assert.Equal(30f, provider.BombCardPrefab.GetComponent<CardAnimator>().DragAnimationSpeed);
			Assert.Equal(0.5f, game.GetComponent<StreakManager>().StreakTimer);
			Assert.Equal(1.2f, provider.RegularCardPrefab.FailureDelay);
			Assert.Equal(1.2f, provider.BombCardPrefab.FailureDelay);
			Assert.Equal(4f, provider.BombCardPrefab.DetonateDelay);
			Assert.Equal(4, game.GetComponent<DifficultyLevel>().RegularCardTypesUsedAmount);
		}

		[Fact]
		public void MissionDisplayTestRevealsTheThirdMission()
		{
			var display = Object.FindObjectOfType<MissionDisplay>();
			Fixture.Run("gui Load Mission 3", "wait 4");
			string shown = Fixture.Run("show");
			Assert.Contains("missionNumberLabel: MISSION THREE", shown);
			Assert.Contains("missionTitleLabel: DEATH FROM ABOVE", shown);
			Assert.Equal(1f, display.missionContentCanvasGroup.alpha);
		}

		[Fact]
		public void MissionBadgesShowTheLevelTheGameSavedForEachMinigame()
		{
			// The saved level 4 shows on the IntelSort badge, while the other two show level 1.
			ObscuredPrefs.SetInt("IntelSortMinigame_Level", 4);
			Fixture.Run("click Missions", "wait 1", "click IntelSortButton/Button", "wait 1", "click SetUpMissions");
			ProfileMissionElement[] badges = Object.FindObjectOfType<ProfileLevelIndicators>().MissionLayout.GetComponentsInChildren<ProfileMissionElement>();
			Assert.Equal(new[] { "LEVEL \n 4", "LEVEL \n 1", "LEVEL \n 1" }, badges.Select(b => b.MissionLevel.text));
		}

		[Fact]
		public void CountdownPlaysStopsAndPlaysAgainFromTheTop()
		{
			// After 1.5 s the count shows 2, Stop holds it at 2, and Play starts again from 3.
			Assert.Contains("countdownText: 2", Fixture.Run("click Play", "wait 1.5", "show"));
			Assert.Contains("countdownText: 2", Fixture.Run("click Stop", "wait 2", "show"));
			Assert.Contains("countdownText: 3", Fixture.Run("click Play", "wait 0.5", "show"));
			var countdown = Object.FindObjectOfType<CountdownVisual>();
			Fixture.Run("wait 3");
			// Once the countdown finishes, its canvas group is fully transparent.
			Assert.Equal(0f, countdown.canvasGroup.alpha);
		}

		[Fact]
		public void RotatorTurnsItsObjectAboutY()
		{
			Assert.Contains("Rotator/Angle: turned 10 degrees", Fixture.Run("wait 2", "show"));
		}

		[Fact]
		public void MapDecoderImageIsDrawnWithItsBlur()
		{
			Play("SaperButton/Button");
			var blur = Object.FindObjectOfType<UIBlur>();
			Material material = blur.GetComponent<Image>().material;
			Assert.Equal("UI/Default Blur", material.shader.name);
			// The blur starts at 1, and a new BlurAmount reaches the material within 0.1 s.
			Assert.Equal(1f, material.GetFloat("_BlurAmount"));
			blur.BlurAmount = 3f;
			Fixture.Run("wait 0.1");
			Assert.Equal(3f, material.GetFloat("_BlurAmount"));
		}
	}
}
