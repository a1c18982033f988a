using System;
using System.Linq;
using Audio;
using Pages;
using Pages.Minigames;
using Pages.Minigames.IntelSort;
using Pages.Minigames.IntelSort.Cards;
using Pages.Minigames.IntelSort.Effects;
using Pages.Minigames.IntelSort.Input;
using Pages.Minigames.IntelSort.UI;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The IntelSort ("AIRFORCE") minigame prefab, kept in the missions page, and its debug page.
	/// The round plays on the whole page: the card queue in the middle, the symbols sorted to the
	/// left or right under their previews, and planes (bomb cards) swiped up into the top band.
	/// Drag the front card with <c>drag InputDetector dx dy</c>: from the middle, -120 0 drops it
	/// left, 120 0 right, 0 250 up into the plane area.
	/// </summary>
	public static class IntelSortArea
	{
		/// <summary>The sprite names of the card symbols, in the order of the card types' data.</summary>
		public static readonly string[] Symbols = { "STAR", "CIRCLE", "TRIANGLE", "SQUARE" };

		/// <summary>Builds the minigame into the missions page and registers its debug page.</summary>
		public static void Register()
		{
			IntelSortMinigame game = Game();
			Scenes.Page<MissionsPage>().IntelSortMinigame = game;
			Resources.Register("Pages/IntelSortDebug", DebugPage(game.DifficultyLevels));
		}

		/// <summary>
		/// The minigame object: the managers on it (the provider last, so its first deal comes after
		/// the others subscribed), the presets, the queue, the input areas, the effects and the HUD.
		/// </summary>
		private static IntelSortMinigame Game()
		{
			var game = Prefabs.Create<IntelSortMinigame>("IntelSort");
			GameObject root = game.gameObject;
			Stretch(root.transform, Vector2.zero, Vector2.one);
			foreach (Type type in new[] { typeof(TimeManager), typeof(ScoreManager), typeof(StreakManager), typeof(IntelSortEffects),
				typeof(TimeAudio), typeof(StreakAudio), typeof(ScoreAudio) })
			{
				Prefabs.Add(root, type, 0);
			}
			root.GetComponent<TimeAudio>().CountdownBeepDelay = 1f;
			root.GetComponent<ScoreAudio>().PointDropDelay = 0.1f;
			var difficulties = new[] { MinigameDifficulty.Beginner, MinigameDifficulty.Intermediate, MinigameDifficulty.Hard, MinigameDifficulty.Veteran };
			game.DifficultyLevels = difficulties.Select(d =>
			{
				var level = Prefabs.Object(d.ToString(), root.transform).AddComponent<DifficultyLevel>();
				JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Data/IntelSortDifficulty" + d).text, level);
				return level;
			}).ToArray();

			var queueAudio = game.CardsQueue.gameObject.AddComponent<CardsQueueAudio>();
			queueAudio.ShuffleAudio = new[] { new AudioFileDetails { clip = AudioClip.Create("Shuffle", 1f) } };
			Provider(root);
			InputAreas(root, game.CardsQueue);
			root.GetComponent<IntelSortEffects>().cockpit.turbulenceDecayCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
			Backgrounds(root.transform);
			Hud(root);
			return game;
		}

		/// <summary>The dealer: the card prefabs, the card types from data with their symbols, the previews.</summary>
		private static void Provider(GameObject root)
		{
			var provider = root.AddComponent<CardsProvider>();
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Data/IntelSortCardsProvider").text, provider);
			for (int i = 0; i < provider.RegularCardTypes.Length; i++)
			{
				provider.RegularCardTypes[i].Image = Prefabs.Sprite(Symbols[i]);
			}
			Prefabs.Add(root, typeof(CardsProvider), 0);
			RegularCardPrefab(provider.RegularCardPrefab);
			BombCardPrefab(provider.BombCardPrefab);
			Preview(provider.DragLeftCardsPreviews, -130f);
			Preview(provider.DragRightCardsPreviews, 130f);
		}

		/// <summary>A preview column; each preview names its symbol.</summary>
		private static void Preview(RegularCardPreviewsContainer container, float x)
		{
			((RectTransform)container.transform).anchoredPosition = new Vector2(x, -200f);
			GameObject preview = container.RegularCardPreviewPrefab.gameObject;
			preview.name = "Preview";
			Label(preview, preview.GetComponent<Image>(), false);
		}

		/// <summary>A symbol card: two halves that fly apart on a wrong sort, its deck number and symbol name.</summary>
		private static void RegularCardPrefab(RegularCard card)
		{
			GameObject go = card.gameObject;
			go.name = "RegularCard";
			card.SuccessDelay = 0.3f;
			card.FailureDelay = 0.6f;
			card.DestroyDelay = 0.5f;
			var visual = (RegularCardVisual)Prefabs.Add(go, typeof(RegularCardVisual), 0);
			visual.Pieces = new[] { -1f, 1f }.Select(x =>
			{
				var piece = (RegularCardVisualPiece)Prefabs.Add(Prefabs.Object(x < 0 ? "LeftHalf" : "RightHalf", go.transform), typeof(RegularCardVisualPiece), 0);
				piece.ExplodeDirection = new Vector2(x, 0.3f);
				return piece;
			}).ToArray();
			Label(go, visual.Pieces[0].Symbol, false).Card = card;
			var animator = (RegularCardAnimator)Prefabs.Add(go, typeof(RegularCardAnimator), 0);
			Animation(animator);
			animator.SuccessAnimationSpeed = 8f;
			animator.FailureAnimationSpeed = 6f;
			animator.ExplodeLength = 80f;
			Prefabs.Add(go, typeof(CardOrderController), 0);
			Prefabs.Add(go, typeof(CardCanvasSortingOrderController), 0);
			Prefabs.Add(go, typeof(CardAudio), 0);
			var audio = (RegularCardAudio)Prefabs.Add(go, typeof(RegularCardAudio), 0);
			audio.SymbolMatchAudioDelay = 250f;
		}

		/// <summary>A plane: its timer ring, the defused look, and the explosion animator.</summary>
		private static void BombCardPrefab(BombCard card)
		{
			GameObject go = card.gameObject;
			go.name = "BombCard";
			card.SuccessDelay = 0.3f;
			card.FailureDelay = 0.8f;
			card.DestroyDelay = 0.5f;
			Prefabs.Add(go, typeof(BombCardVisual), 0);
			Prefabs.Object("Plane", go.transform).AddComponent<Text>().text = "PLANE";
			var animator = (BombCardAnimator)Prefabs.Add(go, typeof(BombCardAnimator), 0);
			Animation(animator);
			animator.SuccessAnimationSpeed = 8f;
			Label(animator.TimerImage.gameObject, animator.TimerImage, true).Card = card;
			Prefabs.Add(go, typeof(CardOrderController), 0);
			Prefabs.Add(go, typeof(CardSortingGroupOrderController), 0);
			Prefabs.Add(go, typeof(CardAudio), 0);
			Prefabs.Add(go, typeof(BombCardAudio), 0);
		}

		/// <summary>The queue pose (cards stacked upwards and smaller behind the front one) and the drag feel.</summary>
		private static void Animation(CardAnimator animator)
		{
			animator.DragAnimationSpeed = 15f;
			animator.DragRotateAngle = 0.02f;
			animator.DragShadowScale = 1.2f;
			animator.DragScale = 1.1f;
			animator.QueueMaximumPosition = 3;
			animator.QueuePositionCurve = AnimationCurve.Linear(0f, 0f, 1f, 36f);
			animator.QueueScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.85f);
		}

		/// <summary>
		/// The touch layer over the page: pick up in the middle, sort into the left or right third,
		/// swipe planes into the top quarter at least 200 points away.
		/// </summary>
		private static void InputAreas(GameObject root, CardsQueue queue)
		{
			GameObject go = Prefabs.Object("InputDetector", root.transform);
			Stretch(go.transform, Vector2.zero, Vector2.one);
			var detector = go.AddComponent<CardActionDragInputDetector>();
			detector.CardsQueue = queue;
			detector.BombAcceptRange = 200f;
			Prefabs.Add(go, typeof(CardActionDragInputDetector), 0);
			Stretch(detector.PickupArea, new Vector2(0.3f, 0.3f), new Vector2(0.7f, 0.7f));
			Stretch(detector.LeftAcceptArea, new Vector2(0f, 0f), new Vector2(0.3f, 1f));
			Stretch(detector.RightAcceptArea, new Vector2(0.7f, 0f), new Vector2(1f, 1f));
			Stretch(detector.BombAcceptArea, new Vector2(0f, 0.75f), new Vector2(1f, 1f));
		}

		/// <summary>The moving backgrounds behind the round, which no code switches.</summary>
		private static void Backgrounds(Transform root)
		{
			Prefabs.Object("Sky", root).AddComponent<RawImageScroll>();
			Prefabs.Object("Clouds", root).AddComponent<BackgroundClouds>();
			Prefabs.Object("Planes", root).AddComponent<BackgroundPlanes>();
		}

		/// <summary>Score, time left, streak and the status label, tied to the managers on the game.</summary>
		private static void Hud(GameObject root)
		{
			var score = Prefabs.Object("Score", root.transform).AddComponent<ScoreText>();
			score.ScoreManager = root.GetComponent<ScoreManager>();
			var time = Prefabs.Object("TimeLeft", root.transform).AddComponent<TimeLeftText>();
			time.TimeManager = root.GetComponent<TimeManager>();
			var streak = Prefabs.Object("Streak", root.transform).AddComponent<StreakText>();
			streak.StreakManager = root.GetComponent<StreakManager>();
			var status = Prefabs.Object("StatusLabel", root.transform).AddComponent<StatusLabel>();
			status.StreakManager = streak.StreakManager;
			status.ScoreManager = score.ScoreManager;
			status.ShakeChangeTime = 0.05f;
			status.ShakeSpeed = 20f;
			status.MinShakeDistance = -4f;
			status.MaxShakeDistance = 4f;
			Prefabs.Add(status.gameObject, typeof(StatusLabel), 0);
		}

		/// <summary>
		/// The debug page: a preset picker over the game's four presets, the debug switch, and a
		/// slider with its label for every tuning value.
		/// </summary>
		private static GameObject DebugPage(DifficultyLevel[] presets)
		{
			var page = Scenes.PagePrefab("IntelSortDebug", typeof(IntelSortMinigameDebug)).GetComponent<IntelSortMinigameDebug>();
			page.DifficultyLevelPresets = presets;
			PresetButton(page, "PreviousPreset", -1);
			PresetButton(page, "NextPreset", 1);
			Wire(page.UseDebugToggle, page, "UseDebugSettings");
			Label(page.UseDebugToggle, "Use Debug");
			Wire(page.UseBombsToggle, page, "ChangeBombsEnabledBool");
			Label(page.UseBombsToggle, "Use Bombs");
			SliderControl(page, page.BombChanceSlider, "ChangeBombSpawnChance", 0f, 1f, false);
			SliderControl(page, page.BombScorePenaltySlider, "ChangeBombScore", 0f, 50f, true);
			SliderControl(page, page.BombDetonateDelaySlider, "ChangeBombDetonateDelay", 0.5f, 10f, false);
			SliderControl(page, page.RegularCardTypesSlider, "ChangeRegularCardTypesValue", 2f, Symbols.Length, true);
			SliderControl(page, page.RegularCardAmountSlider, "ChangeRegularCardAmount", 1f, 100f, true);
			SliderControl(page, page.NextSymbolAfterSlider, "ChangeNextSymbolAfterValue", 0f, 20f, true);
			SliderControl(page, page.StreakStartCapSlider, "ChangeStreakCapValue", 1f, 10f, true);
			SliderControl(page, page.StreakTimerSlider, "ChangeStreakTimerValue", 0.5f, 5f, false);
			SliderControl(page, page.PerfectScoreSlider, "ChangePerfectScoreBonus", 0f, 200f, true);
			SliderControl(page, page.ScoreMultiplierSlider, "ChangeScoreMultiplierValue", 1f, 10f, true);
			SliderControl(page, page.TimeLeftSlider, "ChangeTimeLimitValue", 5f, 180f, true);
			return page.gameObject;
		}

		private static void SliderControl(IntelSortMinigameDebug page, Slider slider, string method, float min, float max, bool whole)
		{
			slider.minValue = min;
			slider.maxValue = max;
			slider.wholeNumbers = whole;
			((RectTransform)slider.transform).sizeDelta = new Vector2(200f, 20f);
			Wire(slider, page, method);
		}

		private static void Wire(Component control, Component target, string method)
		{
			InspectorCall call = control.gameObject.AddComponent<InspectorCall>();
			call.Target = target;
			call.Method = method;
		}

		private static void PresetButton(IntelSortMinigameDebug page, string name, int change)
		{
			Prefabs.Button(page, name, "ChangePreset").GetComponent<InspectorCall>().Argument = change.ToString();
		}

		private static void Stretch(Transform transform, Vector2 anchorMin, Vector2 anchorMax)
		{
			var rect = (RectTransform)transform;
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			rect.sizeDelta = Vector2.zero;
			rect.anchoredPosition = Vector2.zero;
		}

		/// <summary>A text on the object saying what an image shows: its symbol's name, or how full it is.</summary>
		private static View Label(GameObject owner, Image image, bool fill)
		{
			var view = owner.AddComponent<View>();
			view.Image = image;
			view.Fill = fill;
			view.Text = Prefabs.Object("Label", owner.transform).AddComponent<Text>();
			return view;
		}

		/// <summary>A toggle's caption with its check mark.</summary>
		private static void Label(Toggle toggle, string caption)
		{
			var view = toggle.gameObject.AddComponent<View>();
			view.Toggle = toggle;
			view.Caption = caption;
			view.Text = Prefabs.Object("Label", toggle.transform).AddComponent<Text>();
		}

		/// <summary>
		/// Stands for what the screen draws and a Text cannot say: the symbol an image shows (a
		/// card's, a preview's), how far an image is filled (a plane's timer), a card on its way out
		/// (flying to its preview, broken, flown off or exploding), or a toggle's check mark.
		/// </summary>
		public class View : MonoBehaviour
		{
			public Image Image;
			public bool Fill;
			public Card Card;
			public Toggle Toggle;
			public string Caption;
			public Text Text;

			private void LateUpdate()
			{
				if (Toggle != null)
				{
					Text.text = Caption + (Toggle.isOn ? " [x]" : " [ ]");
				}
				else if (Card != null && Card.Result.Value != CardResult.None)
				{
					bool success = Card.Result.Value == CardResult.Success;
					Text.text = Card is BombCard ? (success ? "defused" : "exploded") : Image.sprite.name + (success ? ", sorted" : ", broken");
				}
				else
				{
					Text.text = Fill ? string.Format("{0:0}% left", Image.fillAmount * 100) : Image.sprite != null ? Image.sprite.name : string.Empty;
				}
			}
		}
	}
}
