/*
 * Drives the game through Fixture command strings ("click", "wait", "key", "show") to check what
 * follows a Codebreaker round and later visits to the choose difficulty page. It covers mission
 * experience in Level, profile experience in ProfileLevel, level-ups shown one reward page at a
 * time, rank-up pages, the profile page, the title-bar button and the mission display.
 * OpenFromHome walks from home to the choose difficulty page and returns the "show" text, and Play
 * starts a round. ReachLevel and LevelUpTo add just enough mission experience, and LevelUpTo steps
 * the engine until the reward page for the last level opens. Level and Prefab are looked up again
 * on every access, so nothing is cached across StartAtHome or Relaunch.
 */
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using DebugHelpers;
using Pages;
using Pages.Minigames;
using Pages.Minigames.Codebreaker;
using PagesSystem;
using Profile;
using Services;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
	/// <summary>Progression after a game: experience, level-ups, rewards, rank-ups, profile page (issue 9).</summary>
	public class ProgressionTests
	{
		[Fact]
		public void AWonGameAddsItsScoreToBothExperiencesALostOneNoneKeptAcrossRestarts()
		{
			// The data path that StartAtHome returns is kept so that Relaunch can restart later on
			// the same saved data.
			string data = Fixture.StartAtHome();
			OpenFromHome();
			Play();
			// The first round is lost: nothing is typed for 30 seconds, and the result page then
			// shows no experience in either store.
			Fixture.Run("wait 30", "key S", "wait 1");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.Equal(0, Level.Experience.Value);
			Assert.Equal(0f, ProfileLevel.Instance.GetExperience());

			Fixture.Run("click Done", "wait 1");
			CodebreakerMinigame game = Play();
			// The round's private _passcode field gives the answer, and each of its characters is
			// clicked on the key named "Key" plus that character, which wins the round.
			foreach (char sign in Fixture.Private<char[]>(game, "_passcode"))
			{
				Fixture.Run("click Key" + sign);
			}
			// The total is read as soon as the last key is pressed, before the result page opens;
			// each of the two stores must then hold exactly this amount.
			int score = game.GetResult().ScoreBreakdown.GetTotalScore();
			Fixture.Run("wait 1.5", "key S");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.Equal(score, Level.Experience.Value);
			Assert.Equal(score, ProfileLevel.Instance.GetExperience());

			// Relaunching on the same data checks that both amounts were saved, not only kept in
			// memory.
			Fixture.Relaunch(data);
			Fixture.Run("wait 6");
			Assert.Equal(score, Level.Experience.Value);
			Assert.Equal(score, ProfileLevel.Instance.GetExperience());
			// The game's experience still waits to be shown: it levels the mission up.
			OpenFromHome();
			// Opening the page animates the saved but unshown experience; the reward page for
			// level 2 then opens.
			Fixture.Run("wait 4");
			Assert.IsType<RewardPage>(Fixture.TopPage());
			Assert.Equal(2, Level.Level.Value);
		}

		[Fact]
		public void TheMeterFillsWithNewExperienceAndEachLevelReachedOpensTheRewardPageOnce()
		{
			Fixture.StartAtHome();
			AnalyticsService.Clear();
			// Past level 2 (300) and level 3 (750).
			Level.AddExperience(800);
			OpenFromHome();
			ChooseDifficultyLevelMeter meter = Object.FindObjectOfType<ChooseDifficultyLevelMeter>();
			// A fill strictly between 0 and 1 shows the meter is part way through its animation
			// toward the new amount.
			Assert.InRange(meter.Progressbar.fillAmount, 0.01f, 0.99f);
			Assert.Equal("1", meter.CurrentLevel.text);

			Fixture.Run("wait 4");
			Assert.IsType<RewardPage>(Fixture.TopPage());
			Assert.Equal(2, Level.Level.Value);
			// ExperienceLastObserved stops at each threshold reached: 300 while level 2's reward
			// shows, and 750 once CloseButton moves on to level 3.
			Assert.Equal(300, Level.ExperienceLastObserved.Value);

			Fixture.Run("click CloseButton", "wait 5");
			Assert.IsType<RewardPage>(Fixture.TopPage());
			Assert.Equal(3, Level.Level.Value);
			Assert.Equal(750, Level.ExperienceLastObserved.Value);

			// The level 3 reward adds 200, shown on return: 1000 is 250 into level 3.
			string page = Fixture.Run("click CloseButton", "wait 5", "show");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
			Assert.Contains("LevelMeter/CurrentLevel: 3", page);
			Assert.Contains("LevelMeter/ExpAmount: <color=#AE9A3FFF>250</color> / 600", page);
			Assert.Equal(1000, Level.ExperienceLastObserved.Value);
			Fixture.Run("wait 5");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
			// After an extra 5 seconds on the page there are still only two "Level up" events, one
			// for each level reached, so none is sent again.
			Assert.Equal(2, AnalyticsService.Records.Count(r => r.EventName == "Level up"));
		}

		[Fact]
		public void TheRewardIsIntelPointsACodeOrADifficultyByTheLevelReached()
		{
			Fixture.StartAtHome();
			AnalyticsService.Clear();
			// Level.AddExperience does not touch the profile store, which is why the profile holds
			// only the 200 from the reward while the mission holds 750 + 200.
			string reward = LevelUpTo(3);
			Assert.Contains("rewardTitle: INTEL POINTS", reward);
			Assert.Contains("highlightedSubtitleTitle: +200", reward);
			Assert.Equal(750 + 200, Level.Experience.Value);
			Assert.Equal(200f, ProfileLevel.Instance.GetExperience());

			// Going back to the missions page lets the next LevelUpTo open the choose difficulty
			// page again without walking from home.
			Fixture.Run("click CloseButton", "wait 3", "click BackButton", "wait 1");
			reward = LevelUpTo(4);
			Assert.Contains("rewardTitle: INTERMEDIATE", reward);
			Assert.Contains("mutliplayerSubtitleTitle: DIFFICULTY UNLOCKED", reward);
			// The unlocked difficulty is stored in Level.Difficulty as the enum's int value.
			Assert.Equal((int)MinigameDifficulty.Intermediate, Level.Difficulty.Value);
			Assert.Contains("DifficultyLabel: INTERMEDIATE", Fixture.Run("click CloseButton", "wait 3", "show"));

			Fixture.Run("click BackButton", "wait 1");
			reward = LevelUpTo(6);
			Assert.Contains("rewardTitle: DOUBLE XP", reward);
			// The level-6 reward is saved as a token code in the reward data prefs, and a "Code
			// earned" event carries the same code.
			Assert.Equal(new[] { "NAVY2XP06" }, Rewards.RewardData.ReadFromPrefs().TokenCodes);
			Assert.Contains(AnalyticsService.Records, r => r.EventName == "Code earned" && (string)r.Parameters["code"] == "NAVY2XP06");
			Fixture.Run("click MyRewardsButton", "wait 1");
			Assert.IsType<ProfilePage>(Fixture.TopPage());
		}

		[Fact]
		public void ACardDeactivatedWhileRevealingRevealsAgainWhenReused()
		{
			Fixture.StartAtHome();
			// A wait of only 0.1 s returns while the card is still early in its reveal.
			LevelUpTo(3, 0.1f);
			Pages.Rewards.RewardCard card = Object.FindObjectOfType<Pages.Rewards.RewardCard>();
			// Steps frame by frame, up to 100 frames, until the card's private revealRoutine is
			// set, which means its reveal coroutine is running.
			for (int frame = 0; frame < 100 && Fixture.Private<Coroutine>(card, "revealRoutine") == null; frame++)
			{
				EngineLoop.Step();
			}
			Fixture.Run("wait 0.2");
			// Deactivating the GameObject stops its running coroutines part way through the
			// reveal; the card is then reused and must fill its image completely again.
			card.gameObject.SetActive(false);
			card.gameObject.SetActive(true);
			card.Reveal();
			// Waits the card's own reveal duration plus half a second of margin before checking
			// the fill.
			Fixture.Run("wait " + (card.revealImageDuration + 0.5f));
			Assert.Equal(1f, card.revealImage.GetComponent<UnityEngine.UI.Image>().fillAmount);
		}

		[Fact]
		public void TheVeteranUnlockCompletesItsChallengeOnceTheCardIsRevealed()
		{
			Fixture.StartAtHome();
			AnalyticsService.Clear();
			Assert.Contains("rewardTitle: VETERAN", LevelUpTo(12, 0.1f));
			// The challenge is not completed when the reward page opens. It is completed only
			// about 3 seconds later, after the card has been revealed.
			Assert.False(ObscuredPrefs.GetBool("Challenges/CodebreakerVeteran", false));
			Fixture.Run("wait 3");
			Assert.True(ObscuredPrefs.GetBool("Challenges/CodebreakerVeteran", false));
			Assert.Contains(AnalyticsService.Records, r => r.EventName == "Challenge completed" && (string)r.Parameters["challenge"] == "Master Breaker");
		}

		[Fact]
		public void ANewRankOpensTheRankUpPageWithItsNameIconAndRewardTime()
		{
			Fixture.StartAtHome();
			// 1600 passes the first rank's 1500, so ranks 0 and 1 show as old and new.
			ProfileLevel.Instance.AddExperience(1600);
			string page = OpenFromHome();
			var rankUp = Assert.IsType<RankUpPage>(Fixture.TopPage());
			Assert.Contains("NewRank: PRIVATE", page);
			Assert.Contains("OldRank: RECRUIT", page);
			Assert.Contains("RankInfo: DOUBLE XP FOR 15 MINUTES", page);
			Assert.Same(ProfileLevel.Instance.Ranks[1].Icon, rankUp.NewRankIcon.sprite);
			Assert.Same(ProfileLevel.Instance.Ranks[0].Icon, rankUp.OldRankIcon.sprite);
			Animator animator = rankUp.RankAnimationController.GetComponent<Animator>();
			// The rank animator starts disabled and is switched on within a second; the new rank
			// is also saved under its prefs key by then.
			Assert.False(animator.enabled);
			Fixture.Run("wait 1");
			Assert.True(animator.enabled);
			Assert.True(ObscuredPrefs.GetBool("Rank2Private", false));

			Fixture.Run("click Continue", "wait 1");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
			// After Continue the profile's current rank is the second rank.
			Assert.Same(ProfileLevel.Instance.Ranks[1], ProfileLevel.Instance.GetCurrentRank());
		}

		[Fact]
		public void RanksComeOneAtATime()
		{
			Fixture.StartAtHome();
			// 5000 passes more than one rank, yet each rank gets its own page, and each page's old
			// rank is the previous page's new rank.
			ProfileLevel.Instance.AddExperience(5000);
			Assert.Contains("NewRank: PRIVATE", OpenFromHome());
			Assert.Contains("NewRank: CORPORAL", Fixture.Run("click Continue", "wait 1", "show"));
			Assert.Contains("OldRank: PRIVATE", Fixture.Run("show"));
			Fixture.Run("click Continue", "wait 2");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
		}

		[Fact]
		public void ProfilePageShowsTheRankStripAndAnElementPerPendingAndClaimedReward()
		{
			Fixture.StartAtHome();
			ProfileLevel.Instance.AddExperience(700);
			// Two tokens are added and one is claimed, which gives one pending element ("CLAIM")
			// and one claimed element ("CLAIMED").
			var rewards = new Rewards.RewardData();
			rewards.AddRewardToken("NAVY2XP02");
			rewards.AddRewardToken("NAVY2XP06");
			rewards.ClaimToken();
			string page = Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "click ProfileButton", "wait 1", "show");
			var profile = Assert.IsType<ProfilePage>(Fixture.TopPage());
			// The strip holds six rank meters. The first reads 700 of its 1,500, and another, not
			// yet reached, reads 0 / 5,000.
			Assert.Equal(6, profile.RankLayoutTransform.GetComponentsInChildren<RankMeter>().Length);
			Assert.Contains("RankMeter(Clone)/XPIndicator: 700<color=grey> / 1,500</color>", page);
			Assert.Contains("RankMeter(Clone)/XPIndicator: <color=white>0 / 5,000</color>", page);
			Assert.Equal(-190f, profile.RankLayoutTransform.anchoredPosition.x);

			RewardElement[] elements = profile.RewardHolderTransform.GetComponentsInChildren<RewardElement>();
			Assert.Equal(new[] { "CLAIM", "CLAIMED" }, elements.Select(e => e.ButtonText.text));
			// A claimed reward's button cannot be pressed again.
			Assert.False(elements[1].ClaimButton.interactable);
			// The add-code button is kept as the holder's last child, after every reward element.
			Assert.Equal(profile.RewardHolderTransform.childCount - 1, profile.addCodeButton.transform.GetSiblingIndex());

			Fixture.Run("click addCodeButton", "wait 1");
			Assert.IsType<CodeRedemptionPage>(Fixture.TopPage());
			PageStack.Instance.GoBack(NavigationParameters.None);
			Fixture.Run("wait 1");
			// The elements are built again each time the page shows.
			PointerInput.Click(profile.RewardHolderTransform.GetComponentInChildren<RewardElement>().ClaimButton.gameObject);
			Fixture.Run("wait 1");
			Assert.IsType<ConfirmClaimPage>(Fixture.TopPage());
		}

		[Fact]
		public void TheTitleBarProfileButtonShowsRankProgressIconAndPendingRewards()
		{
			Fixture.StartAtHome();
			// 750 of the first rank's 1500 fills the rank bar on the title bar to 0.5; the one
			// pending token shows as a quantity of 1.
			ProfileLevel.Instance.AddExperience(750);
			new Rewards.RewardData().AddRewardToken("NAVY2XP02");
			string missions = Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "show");
			ProfileButton button = PageStack.Instance.ProfileButton;
			Assert.Contains("ProfileButton/RewardQuantity: 1", missions);
			Assert.Equal(0.5f, button.rankProgress.fillAmount);
			Assert.Same(ProfileLevel.Instance.Ranks[0].Icon, button.RankIcon.sprite);

			// At the last rank the bar is full.
			ProfileLevel.Instance.AddExperience(50000);
			// TryToRankUp is called until it returns false, which leaves the profile at its last
			// rank.
			while (ProfileLevel.Instance.TryToRankUp())
			{
			}
			// Opening and leaving the profile page refreshes the title-bar button.
			Fixture.Run("click ProfileButton", "wait 1", "click BackButton", "wait 1");
			Assert.Equal(1f, button.rankProgress.fillAmount);
			Assert.Same(ProfileLevel.Instance.Ranks.Last().Icon, button.RankIcon.sprite);
		}

		[Fact]
		public void TheCipherButtonUnlocksAt5000IntelAndSendsItsEventOnce()
		{
			Fixture.StartAtHome();
			AnalyticsService.Clear();
			// 4000 of the 5000 needed fills the unlock image to 0.8 while the button stays off.
			ProfileLevel.Instance.AddExperience(4000);
			string page = Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "click ProfileButton", "wait 1", "show");
			Assert.Contains("CipherButton [button, off]", page);
			Assert.Contains("CipherButton/buttonText: UNLOCKS AT 5000 INTEL", page);
			Assert.Equal(0.8f, Object.FindObjectOfType<CipherButton>().unlockProgressImage.fillAmount);

			ProfileLevel.Instance.AddExperience(1000);
			page = Fixture.Run("click BackButton", "wait 1", "click ProfileButton", "wait 1", "show");
			Assert.Contains("CipherButton/buttonText: SPECIALIST", page);
			Fixture.Run("click BackButton", "wait 1", "click ProfileButton", "wait 1", "click CipherButton", "wait 1");
			Assert.IsType<CipherPage>(Fixture.TopPage());
			// The cipher is opened across several visits, yet only one "Cipher unlocked" event is
			// sent.
			Assert.Single(AnalyticsService.Records, r => r.EventName == "Cipher unlocked");
		}

		[Fact]
		public void TheMissionDisplayTypesTheMissionThenFadesItsContentIn()
		{
			Fixture.StartAtHome();
			OpenFromHome();
			var mission = Object.FindObjectOfType<MissionDisplay>();
			string number = mission.missionDetailsDisplay.missionNumberLabel.text;
			// The details' own test reveal, on the space key, plays in debug mode only.
			Fixture.Run("key Space", "wait 2");
			Assert.Equal(number, mission.missionDetailsDisplay.missionNumberLabel.text);
			DebugMode.DebugModeState = true;
			Fixture.Run("key Space", "wait 2");
			DebugMode.DebugModeState = false;
			Assert.Equal("MISSION ONE", mission.missionDetailsDisplay.missionNumberLabel.text);
			Assert.Equal("FIRE IN THE SKY", mission.missionDetailsDisplay.missionTitleLabel.text);

			// The second call comes while the first is still typing; 3 seconds later the first
			// call's title is shown, so the second did not replace it.
			mission.RevealNewMission("MISSION TWO", "RAINING HELL");
			mission.RevealNewMission("MISSION THREE", "DEATH FROM ABOVE");
			Fixture.Run("wait 0.2");
			Assert.NotEqual("MISSION TWO", mission.missionDetailsDisplay.missionNumberLabel.text);
			// With StartsWith's argument order, the label must be a prefix of "MISSION TWO": it is
			// still typing after 0.2 s while the content stays fully transparent.
			Assert.StartsWith(mission.missionDetailsDisplay.missionNumberLabel.text, "MISSION TWO");
			Assert.Equal(0f, mission.missionContentCanvasGroup.alpha);
			Fixture.Run("wait 3");
			Assert.Equal("RAINING HELL", mission.missionDetailsDisplay.missionTitleLabel.text);
			Assert.Equal(1f, mission.missionContentCanvasGroup.alpha);

			MissionProgressDisplay progress = mission.missionProgressDisplay;
			// Animating from 0 to 3 for 1.1 s splits the two bars at 0.542 and 1 - 0.542, and
			// colours four level labels as complete.
			progress.AnimateProgress(0, 3);
			Fixture.Run("wait 1.1");
			Assert.Equal(0.542f, progress.missionProgressCompleteBar.fillAmount, 3);
			Assert.Equal(1f - 0.542f, progress.missionProgressIncompleteBar.fillAmount, 3);
			Assert.Equal(4, progress.missionProgressLevelLabels.Count(l => l.color == progress.completeColor));
			mission.progressDisplay.SetTargetXPText(12500);
			// The target is formatted with a thousands separator: 12500 shows as "12,500".
			Assert.Equal("12,500", mission.progressDisplay.targetXPLabel.text);
		}

		[Fact]
		public void TheDebugExperienceButtonShowsAndGivesExperienceOnlyInDebugMode()
		{
			Fixture.StartAtHome();
			OpenFromHome();
			// Outside debug mode the button does not exist, and Fixture reports this as "no
			// object" instead of clicking.
			Assert.Equal("no object IntePointsDebug", Fixture.Run("click IntePointsDebug"));
			try
			{
				// Debug mode is switched on from the home page.
				Fixture.Run("click BackButton", "wait 1", "click BackButton", "wait 1", "click ShowDebug");
				OpenFromHome();
				Fixture.Run("click IntePointsDebug", "wait 1");
				// A single press adds 500 to both stores. The title-bar bar then shows 500 of the
				// first rank's 1500.
				Assert.Equal(500, Level.Experience.Value);
				Assert.Equal(500f, ProfileLevel.Instance.GetExperience());
				Assert.Equal(500f / 1500f, PageStack.Instance.ProfileButton.rankProgress.fillAmount, 4);
			}
			finally
			{
				// DebugModeState is static and would otherwise stay on for later tests, so it is
				// switched off here even when an assertion fails.
				DebugMode.DebugModeState = false;
			}
		}

		[Fact]
		public void TheRankUpShieldFinishesWhileTimeIsStopped()
		{
			Fixture.StartAtHome();
			// 300 reaches level 2, and the meter's level-up animation shows the rank shield.
			Level.AddExperience(300);
			OpenFromHome();
			ChooseDifficultyLevelMeter meter = Object.FindObjectOfType<ChooseDifficultyLevelMeter>();
			// Steps up to 300 frames until the shield is active, so that time is stopped in the
			// middle of the animation.
			for (int frame = 0; frame < 300 && !meter.rankShieldTransform.gameObject.activeInHierarchy; frame++)
			{
				EngineLoop.Step();
			}
			Assert.True(meter.rankShieldTransform.gameObject.activeInHierarchy);
			// With timeScale at zero, waiting the animation's duration plus 0.2 s must still end
			// with rankUpEffect playing, so the animation must not depend on scaled time.
			Time.timeScale = 0f;
			try
			{
				Fixture.Run("wait " + (meter.rankAnimationDuration + 0.2f));
				Assert.True(meter.rankUpEffect.isPlaying);
			}
			finally
			{
				// timeScale is global engine state, so it is restored even if an assertion fails.
				Time.timeScale = 1f;
			}
		}

		[Fact]
		public void AtTheTopLevelTheMeterShowsTheShieldAndNoMoreRewards()
		{
			Fixture.StartAtHome();
			ReachLevel(15);
			// The extra 100 beyond level 15 must not open a reward page: after 5 seconds the
			// choose difficulty page is still on top.
			Level.AddExperience(100);
			OpenFromHome();
			Fixture.Run("wait 5");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
			ChooseDifficultyLevelMeter meter = Object.FindObjectOfType<ChooseDifficultyLevelMeter>();
			Assert.Equal("15", meter.CurrentLevel.text);
			// At the top level the bar is full, the shield is fully shown and the experience text
			// is hidden.
			Assert.Equal(1f, meter.Progressbar.fillAmount);
			Assert.True(meter.rankShieldTransform.gameObject.activeInHierarchy);
			Assert.Equal(1f, meter.rankShieldCanvasGroup.alpha);
			Assert.False(meter.ExpAmount.gameObject.activeSelf);
			Assert.Equal(15, Level.Level.Value);
		}

		[Fact]
		public void ExperiencePastTheWholeLevelTableShowsTheTopLevel()
		{
			Fixture.StartAtHome();
			int[] table = ProfileLevel.Instance.minigameProgressionData.levelRequiredXP;
			// The sum of the whole table is given so that every level's requirement is passed at
			// once.
			Level.AddExperience(table.Sum());
			while (Level.TryToLevelUp())
			{
			}
			// Marking the experience as seen stops the page from playing the level-ups again, so
			// the label shows the final level, which equals the table's length.
			Level.UpdateLastObservedExperience();
			OpenFromHome();
			Assert.Equal(table.Length.ToString(), Object.FindObjectOfType<ChooseDifficultyLevelMeter>().CurrentLevel.text);
		}

		private static Minigame Prefab
		{
			// The Codebreaker minigame prefab that the missions page holds.
			get { return Example.Scenes.Page<MissionsPage>().CodebreakerMinigame; }
		}

		private static ProfileMinigameLevel Level
		{
			// The profile's mission level record for the Codebreaker, fetched from the current
			// ProfileLevel on each access.
			get { return ProfileLevel.Instance.GetMinigameLevel(Prefab); }
		}

		/// <summary>From the home page to the Codebreaker's choose difficulty page (past the welcome page if it shows).</summary>
		private static string OpenFromHome()
		{
			return Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "click CodebreakerButton/Button", "wait 1", "show");
		}

		/// <summary>Starts a round from choose difficulty; it is being played when this returns.</summary>
		private static CodebreakerMinigame Play()
		{
			// After the final 4 seconds the round is running, and it is found by type in the
			// scene.
			Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 4");
			return Object.FindObjectOfType<CodebreakerMinigame>();
		}

		/// <summary>Takes the mission to the start of a level, all of it shown, as the level-ups on the choose difficulty page do.</summary>
		private static void ReachLevel(int level)
		{
			// Adds only what is missing to reach the level, and Mathf.Max keeps the amount from
			// going negative when the mission is already past it; from 0, ReachLevel(2) adds 300.
			Level.AddExperience(Mathf.Max(0, ProfileLevel.Instance.minigameProgressionData.GetRequiredXPToBeLevel(level) - Level.Experience.Value));
			// Applies every level-up at once, without the page's animation or reward pages.
			while (Level.TryToLevelUp())
			{
			}
			// Marks all experience as seen so that opening the page afterwards plays nothing.
			Level.UpdateLastObservedExperience();
		}

		/// <summary>
		/// Gives the experience up to a level from the level below it, opens the choose difficulty page
		/// from the missions page, waits until the level's reward page opens and then for the seconds
		/// given; returns what the page shows.
		/// </summary>
		private static string LevelUpTo(int level, float seconds = 3f)
		{
			// Stopping one level below leaves only the last level-up to be shown. For LevelUpTo(3)
			// that is 750 - 300 = 450 added after ReachLevel(2).
			ReachLevel(level - 1);
			Level.AddExperience(ProfileLevel.Instance.minigameProgressionData.GetRequiredXPToBeLevel(level) - Level.Experience.Value);
			// Walks to the missions page only when it is not already on top, so that calls can
			// follow one another from the missions page.
			if (!(Fixture.TopPage() is MissionsPage))
			{
				Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1");
			}
			Fixture.Run("click CodebreakerButton/Button");
			// Steps up to 300 frames until the reward page is on top; the assert fails the test if
			// it never opens.
			for (int frame = 0; frame < 300 && !(Fixture.TopPage() is RewardPage); frame++)
			{
				EngineLoop.Step();
			}
			Assert.IsType<RewardPage>(Fixture.TopPage());
			return Fixture.Run("wait " + seconds, "show");
		}
	}
}
