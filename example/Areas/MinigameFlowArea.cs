using System.Linq;
using System.Reflection;
using Pages;
using Pages.Minigames;
using Pages.Minigames.Codebreaker;
using Pages.Minigames.TutorialMessages;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The minigame flow: the missions, choose difficulty, tutorial, minigame, countdown and result
	/// pages laid out as their code needs, the tutorial pictures named by the pre-game messages, the
	/// Codebreaker minigame prefab in the missions page, and its debug page with the tuning panel.
	/// </summary>
	public static class MinigameFlowArea
	{
		/// <summary>The vertical distance between two Codebreaker password rows.</summary>
		public const float RowSpacing = 60f;

		/// <summary>How many password rows the Codebreaker shows: the current one and the previous attempts.</summary>
		public const int Rows = 4;

		public static void Register()
		{
			Scenes.Page<MissionsPage>().CodebreakerMinigame = Codebreaker();
			Resources.Register("Pages/CodebreakerDebug", DebugPage());
			ChooseDifficultyPage();
			TutorialPage();
			MinigamePage();
			CountdownPage();
			ResultPage();
		}

		/// <summary>The locked sign holds its level text, so the level shows only while locked.</summary>
		private static void ChooseDifficultyPage()
		{
			var page = Scenes.Page<MinigameChooseDifficultyPage>();
			Private<Text>(page, "StartMinigameLockedLevel").transform.SetParent(Private<GameObject>(page, "StartMinigameLocked").transform, false);
		}

		/// <summary>A picture for every tip of the pre-game messages, at the path the tip names.</summary>
		private static void TutorialPage()
		{
			var texts = JsonUtility.FromJson<MinigamePreGameTexts>(Resources.Load<TextAsset>("MinigamesPreGamesMessages").text);
			foreach (var tip in texts.MinigameMessages.SelectMany(m => m.MessagesBeginner.Concat(m.MessagesIntermediate).Concat(m.MessagesAdvanced).Concat(m.MessagesVeteran)))
			{
				if (!string.IsNullOrEmpty(tip.PathToImage))
				{
					Resources.Register(tip.PathToImage, Prefabs.Sprite(tip.PathToImage.Split('/').Last()));
				}
			}
		}

		/// <summary>The pause button carries its image and icon; resume and exit sit on the pause overlay.</summary>
		private static void MinigamePage()
		{
			var page = Scenes.Page<Pages.MinigamePage>();
			Transform overlay = Private<Transform>(page, "PauseOverlay");
			Button pause = Private<Button>(page, "PauseButton");
			pause.gameObject.AddComponent<Image>();
			Private<Image>(page, "PauseImage").transform.SetParent(pause.transform, false);
			Private<Button>(page, "ResumeButton").transform.SetParent(overlay, false);
			Private<Button>(page, "ExitButton").transform.SetParent(overlay, false);
		}

		/// <summary>The number and the challenge fade with the content; the challenge sits in its bottom area.</summary>
		private static void CountdownPage()
		{
			var page = Scenes.Page<MinigameCountdownPage>();
			Transform content = Private<CanvasGroup>(page, "contentGroup").transform;
			Transform bottom = Private<GameObject>(page, "challangeBottom").transform;
			Private<Text>(page, "Countdown").transform.SetParent(content, false);
			bottom.SetParent(content, false);
			Private<ChallengeElement>(page, "ChallengeElement").transform.SetParent(bottom, false);
		}

		private static void ResultPage()
		{
			LayOutScoreCounter(Private<ScoreCounter>(Scenes.Page<MinigameResultPage>(), "ScoreCounter"));
		}

		/// <summary>The score shows in its fading group; a breakdown row is a key text with its points text as first child.</summary>
		public static void LayOutScoreCounter(ScoreCounter counter)
		{
			counter.scoreText.transform.SetParent(counter.scoreCanvasGroup.transform, false);
			GameObject row = counter.breakdownModifierTextPrefab;
			row.name = "BreakdownRow";
			row.AddComponent<Text>();
			row.AddComponent<CanvasGroup>();
			Prefabs.Object("Points", row.transform).AddComponent<Text>();
		}

		/// <summary>
		/// The Codebreaker prefab: keypad keys named after their signs, password rows stacked upwards
		/// under one parent (a slot's correct-state background reads "right"), the tip button's fill
		/// image and background photos. Its challenges come from the challenge data (LeaderboardsArea).
		/// </summary>
		private static CodebreakerMinigame Codebreaker()
		{
			var game = Prefabs.Create<CodebreakerMinigame>("Codebreaker");
			game.BackgroundPhotos.photos = Enumerable.Range(1, 3).Select(i => new Texture2D(4, 4) { name = "Navy" + i }).ToArray();
			game.Ui.tipUI.TipButton.gameObject.AddComponent<Image>();
			Private<Text>(game.Ui.tipUI, "TipText").text = "TIP";

			GameObject key = Private<GameObject>(game.KeypadSpawner, "KeypadPrefab");
			var keypad = key.AddComponent<Keypad>();
			keypad.KeypadButton = key.AddComponent<Button>();
			Prefabs.Add(key, typeof(Keypad), 1);
			key.AddComponent<SignName>().Label = keypad.KeypadLable;

			GameObject slot = Prefabs.Object("Slot", Prefabs.Holder);
			Prefabs.Add(slot, typeof(PasswordKey), 1);
			Prefabs.Object("Right", Private<Image>(slot.GetComponent<PasswordKey>(), "Background").transform).AddComponent<Text>().text = "right";
			GameObject passwords = Prefabs.Object("Passwords", game.transform);
			game.PreviousPasswords = Enumerable.Range(0, Rows).Select(i =>
			{
				GameObject row = Prefabs.Object("Row" + i, passwords.transform);
				row.transform.localPosition = new Vector3(0f, i * RowSpacing, 0f);
				row.AddComponent<CanvasGroup>();
				var show = row.AddComponent<PasswordShow>();
				show.PrefabPasswordKey = slot;
				return (PasswordShow)Prefabs.Add(row, typeof(PasswordShow), 1);
			}).ToArray();
			return game;
		}

		/// <summary>The debug page, holding the tuning panel with its toggles captioned.</summary>
		private static GameObject DebugPage()
		{
			var panel = Scenes.GameModifierPage<CodebreakerGameModifier>("CodebreakerDebug", typeof(CodebreakerDebugPage));
			Caption(panel.UseNumberToggle, "Numbers");
			Caption(panel.UseAlfabetToggle, "Alphabet");
			Caption(panel.UseSignsToggle, "Signs");
			Caption(panel.UseDebugValuesToggle, "Use these values");
			return panel.transform.parent.gameObject;
		}

		private static void Caption(Toggle toggle, string caption)
		{
			Prefabs.Object("Label", toggle.transform).AddComponent<Text>().text = caption;
		}

		/// <summary>A serialized field that the game keeps private, as the inspector shows it.</summary>
		private static T Private<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// Stands for the sign drawn on a keypad key: the key is named after it ("Key3", "KeyA"), so a
		/// typed click finds it. A blank key is named "Key".
		/// </summary>
		public class SignName : MonoBehaviour
		{
			public Text Label;

			private void Start()
			{
				name = "Key" + (Label.gameObject.activeSelf ? Label.text : string.Empty);
			}
		}
	}
}
