using System.Linq;
using Challenges;
using CodeStage.AntiCheat.Examples;
using Pages;
using Pages.Minigames;
using Pages.Minigames.Codebreaker;
using Pages.Minigames.IntelSort;
using Pages.Minigames.IntelSort.Effects;
using Pages.Minigames.IntelSort.UI.Debug;
using Pages.Minigames.MapDecoder.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The "Widgets" scene: the main scene with the game's test and debug widgets dropped in, as a
	/// designer would for a test build. The IntelSort game carries its effect test buttons and tuning
	/// sliders, the MapDecoder game a blurred image, and a widgets canvas over the pages holds a
	/// score counter with test values, the challenge popup with a challenge to replay, a mission
	/// display, the mission level badges, the 3-2-1 countdown and a rotator.
	/// </summary>
	public static class WidgetsArea
	{
		public static void Register()
		{
			SceneManager.RegisterScene("Widgets", () =>
			{
				MissionsPage missions = Scenes.Page<MissionsPage>();
				IntelSort((IntelSortMinigame)missions.IntelSortMinigame);
				Prefabs.Object("BlurredImage", missions.SaperMinigame.transform).AddComponent<Image>().gameObject.AddComponent<UIBlur>();
				ChallengeManager challenges = missions.CodebreakerMinigame.ChallengeManager;
				var popupTest = Resources.Load<GameObject>("Challenges/ChallengePopup").AddComponent<ChallengePopupTest>();
				popupTest.challenge = challenges.ChallengeElementPrefab;
				popupTest.challengeDef = challenges.Challenges[0];
				Scenes.BuildScene("InitialPage");
				// Asking for the popup places it from the start, so Space replays it before any challenge is won.
				ChallengePopup.instance.name = "ChallengePopup";
				Prefabs.Scene<Canvas>("Widgets", Widgets);
			});
		}

		/// <summary>The effect test on the game's effects; a tuning slider with its label for each value, on a panel of the game.</summary>
		private static void IntelSort(IntelSortMinigame game)
		{
			game.gameObject.AddComponent<IntelSortEffectsTest>();
			var level = game.gameObject.AddComponent<DifficultyLevel>();
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Data/IntelSortDifficultyBeginner").text, level);
			Transform panel = Prefabs.Object("Tuning", game.transform).transform;
			Slider<CardDragSpeedSlider>(panel, game, 1f, 50f);
			Slider<StreakTimerSlider>(panel, game, 0f, 5000f);
			Slider<CardFailureTimerSlider>(panel, game, 0f, 3000f);
			Slider<BombCardDetonateDelaySlider>(panel, game, 0f, 10000f);
			Slider<RegularCardTypesUsedAmountSlider>(panel, game, 2f, IntelSortArea.Symbols.Length);
		}

		private static void Slider<T>(Transform panel, IntelSortMinigame game, float min, float max) where T : DebugValueSlider
		{
			GameObject go = Prefabs.Object(typeof(T).Name, panel);
			((RectTransform)go.transform).sizeDelta = new Vector2(200f, 20f);
			var slider = go.AddComponent<Slider>();
			slider.minValue = min;
			slider.maxValue = max;
			slider.wholeNumbers = true;
			var tuner = go.AddComponent<T>();
			tuner.IntelSortMinigame = game;
			tuner.Text = Prefabs.Object("Label", go.transform).AddComponent<Text>();
		}

		private static void Widgets(Canvas canvas)
		{
			canvas.sortingOrder = 900;
			Transform widgets = canvas.transform;

			var counter = (ScoreCounter)Prefabs.Add(Prefabs.Object("ScoreCounter", widgets), typeof(ScoreCounter), 0);
			MinigameFlowArea.LayOutScoreCounter(counter);
			counter.m_TestValues = new ScoreBreakdown(100, true,
				new ScoreBreakdown.ScoreEntry("Bonus", 50, ScoreBreakdown.ScoreAffector.Add),
				new ScoreBreakdown.ScoreEntry("Multiplier", 2, ScoreBreakdown.ScoreAffector.Multiply));
			counter.gameObject.AddComponent<ScoreCounterTest>();

			var mission = (MissionDisplay)Prefabs.Add(Prefabs.Object("MissionDisplay", widgets), typeof(MissionDisplay), 0);
			mission.missionDetailsDisplay.missionNumberLabel.gameObject.AddComponent<Typewriter>();
			mission.missionDetailsDisplay.missionTitleLabel.gameObject.AddComponent<Typewriter>();
			mission.gameObject.AddComponent<MissionDisplayTest>();

			var badges = (ProfileLevelIndicators)Prefabs.Add(Prefabs.Object("MissionLevels", widgets), typeof(ProfileLevelIndicators), 0);
			badges.ProfileMissionElement = Prefabs.Create<ProfileMissionElement>("MissionBadge");
			badges.MissionNames = new[] { IntelSortMinigame.MiniGameName, Pages.Minigames.MapDecoder.MapDecoderMinigame.MiniGameName, CodebreakerMinigame.MiniGameName };
			badges.MissionSprites = badges.MissionNames.Select(Prefabs.Sprite).ToArray();
			Prefabs.Button(badges, "SetUpMissions", "SetUpMissions");

			var countdown = (CountdownVisual)Prefabs.Add(Prefabs.Object("Countdown", widgets), typeof(CountdownVisual), 0);
			countdown.playOnAwake = false;
			countdown.countdownTextTransform = (RectTransform)countdown.countdownText.transform;
			Prefabs.Button(countdown, "Play", "Play");
			Prefabs.Button(countdown, "Stop", "Stop");

			GameObject rotator = Prefabs.Object("Rotator", widgets);
			rotator.AddComponent<ActRotatorExample>();
			rotator.AddComponent<Turn>().Text = Prefabs.Object("Angle", rotator.transform).AddComponent<Text>();
		}

		/// <summary>Stands for what the screen draws and a Text cannot say: how far the object has turned about Y.</summary>
		public class Turn : MonoBehaviour
		{
			public Text Text;

			private void LateUpdate()
			{
				Text.text = string.Format("turned {0:0} degrees", transform.localEulerAngles.y);
			}
		}
	}
}
