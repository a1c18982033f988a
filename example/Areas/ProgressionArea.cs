using System;
using System.Linq;
using Challenges;
using DebugHelpers;
using Pages;
using Pages.Minigames;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Progression after a game: the choose-difficulty page's debug experience button and mission
	/// display, the reward page (card reveal, reward art, the Veteran challenge), the rank-up page,
	/// and the profile page's rank strip, reward elements, add-code and cipher buttons.
	/// </summary>
	public static class ProgressionArea
	{
		/// <summary>The experience one press of the debug button gives.</summary>
		private const string DebugExperience = "500";

		/// <summary>Adjusts the page prefabs; called once at start, before any scene loads.</summary>
		public static void Register()
		{
			ChooseDifficultyPage();
			RewardPage();
			RankUpPage();
			ProfilePage();
		}

		private static void ChooseDifficultyPage()
		{
			var page = Scenes.Page<MinigameChooseDifficultyPage>();
			page.IntePointsDebug.gameObject.AddComponent<HideIfDebugIsNotActive>();
			InspectorCall call = page.IntePointsDebug.gameObject.AddComponent<InspectorCall>();
			call.Target = page;
			call.Method = "AddDebugXP";
			call.Argument = DebugExperience;

			// The rank shield is one object that fades and scales, holding its level number.
			ChooseDifficultyLevelMeter meter = page.LevelMeter;
			UnityEngine.Object.DestroyImmediate(meter.rankShieldCanvasGroup.gameObject);
			meter.rankShieldCanvasGroup = meter.rankShieldTransform.gameObject.AddComponent<CanvasGroup>();
			meter.rankShieldText.transform.SetParent(meter.rankShieldTransform, false);

			var mission = (MissionDisplay)Prefabs.Add(Prefabs.Object("MissionDisplay", page.transform), typeof(MissionDisplay), 0);
			Prefabs.Add(mission.missionDetailsDisplay.missionNumberLabel.gameObject, typeof(Typewriter), 0);
			Prefabs.Add(mission.missionDetailsDisplay.missionTitleLabel.gameObject, typeof(Typewriter), 0);
			MissionProgressDisplay progress = mission.missionProgressDisplay;
			progress.missionProgressLevelLabels = Enumerable.Range(1, progress.labelProgressSteps.Length)
				.Select(i => Prefabs.Object("Stage" + i, progress.transform).AddComponent<Text>()).ToArray();
		}

		private static void RewardPage()
		{
			var page = Scenes.Page<Pages.RewardPage>();
			Pages.Rewards.RewardAnimationController reveal = page.rewardAnimationController;
			page.RewardCard.transform.SetParent(reveal.flipTransform, false);
			UnityEngine.Object.DestroyImmediate(reveal.rewardCard.gameObject);
			reveal.rewardCard = page.RewardCard;

			// What the double-XP card says; the other rewards write their own texts.
			page.rewardTitle.text = "DOUBLE XP";
			page.mutliplayerSubtitleTitle.text = "X2";
			page.rewardAssets.difficultyCodebreaker = DifficultySprites("Codebreaker");
			page.rewardAssets.difficultyIntelSort = DifficultySprites("IntelSort");
			page.rewardAssets.difficultyMapDecoder = DifficultySprites("MapDecoder");

			var challenges = (ChallengeManager)Prefabs.Add(page.gameObject, typeof(ChallengeManager), 0);
			challenges.Challenges = LeaderboardsArea.Challenges("Pages.RewardPage");

			page.CloseButton.gameObject.AddComponent<GoBackButton>();
			page.MyRewardsButton.gameObject.AddComponent<GoToPageButton>().PageName = "ProfilePage";
		}

		private static void RankUpPage()
		{
			var page = Scenes.Page<Pages.RankUpPage>();
			page.RankInfoText = "DOUBLE XP FOR {0} MINUTES";
			Prefabs.Object("Continue", page.transform).AddComponent<Button>().gameObject.AddComponent<GoBackButton>();
		}

		private static void ProfilePage()
		{
			var page = Scenes.Page<Pages.ProfilePage>();
			UnityEngine.Object.DestroyImmediate(page.rankLayoutGroup.gameObject);
			page.rankLayoutGroup = page.RankLayoutTransform.gameObject.AddComponent<HorizontalLayoutGroup>();
			page.RankMeterPrefab.name = "RankMeter";
			Prefabs.Add(page.RankMeterPrefab, typeof(RankMeter), 0);
			page.RewardPrefab.name = "Reward";
			Prefabs.Add(page.RewardPrefab, typeof(RewardElement), 0);
			page.RewardHolderTransform.SetParent(page.ScrollViewContentTransform, false);
			page.addCodeButton.transform.SetParent(page.RewardHolderTransform, false);

			GameObject cipher = Prefabs.Object("CipherButton", page.transform);
			cipher.AddComponent<CipherButton>().button = cipher.AddComponent<Button>();
			Prefabs.Add(cipher, typeof(CipherButton), 0);
		}

		/// <summary>The unlock art of Intermediate, Hard and Veteran.</summary>
		private static Sprite[] DifficultySprites(string minigame)
		{
			return new[] { "Intermediate", "Hard", "Veteran" }.Select(d => Prefabs.Sprite(minigame + d)).ToArray();
		}

	}
}
