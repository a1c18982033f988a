/*
 * Plays Codebreaker from the missions page through the whole game flow: the mission button, choose
 * difficulty with its level locks, the tutorial pages, the countdown and its challenge, the keypad
 * and tip, pause and exit, scoring, the result page, and the debug tuning panel. Tests reach
 * choose difficulty with OpenChooseDifficulty, then Play clicks through the tutorial and waits for
 * a given time. Code reads the private passcode so that Type can enter right or wrong signs, and
 * Row and Slot read the password rows the game shows. Prefab and Level point at the missions
 * page's Codebreaker and its profile progress. Debug values are static and are reset in finally
 * blocks.
 */
using System.Linq;
using System.Reflection;
using Challenges;
using CodeStage.AntiCheat.ObscuredTypes;
using Pages;
using Pages.Minigames;
using Pages.Minigames.Codebreaker;
using Pages.Minigames.TutorialMessages;
using Profile;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Codebreaker played from the missions page through the whole game flow.</summary>
	public class MinigameFlowTests
	{
		[Fact]
		public void MissionsPageShowsCodebreakerButtonThatOpensItsChooseDifficulty()
		{
			Fixture.StartAtHome();
			// 150 experience gives level 1 with the level bar half filled, as the asserts below
			// check.
			Level.AddExperience(150);
			string missions = Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "show");
			Assert.Contains("CodebreakerButton/MinigameName: NAVY", missions);
			Assert.Contains("CodebreakerButton/Level: 1", missions);
			MissionButton button = Example.Program.Find("CodebreakerButton").GetComponent<MissionButton>();
			// Fixture.Private reads a private member by name, here the level bar image.
			Assert.Equal(0.5f, Fixture.Private<Image>(button, "MinigameLevelBar").fillAmount, 3);

			string page = Fixture.Run("click CodebreakerButton/Button", "wait 1", "show");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
			Assert.Contains("TitleText: NAVY", page);
		}

		[Fact]
		public void ChooseDifficultyLocksBelowItsLevelAndKeepsTheChoice()
		{
			string data = OpenChooseDifficulty();
			string page = Fixture.Run("show");
			Assert.Contains("DifficultyLabel: BEGINNER", page);
			// A new player starts on Beginner, the lowest difficulty, so the decrease button is
			// off.
			Assert.Contains("DecreaseDifficulty [button, off]", page);
			Assert.DoesNotContain("StartMinigameLockedLevel", page);

			page = Fixture.Run("click IncreaseDifficulty", "click IncreaseDifficulty", "click IncreaseDifficulty", "show");
			Assert.Contains("DifficultyLabel: VETERAN", page);
			Assert.Contains("IncreaseDifficulty [button, off]", page);
			// Veteran needs level 12 and Intermediate needs level 4. Locked difficulties show the
			// locked start button instead of the normal one.
			Assert.Contains("StartMinigameLocked/StartMinigameLockedLevel: 12", page);
			Assert.DoesNotContain("StartMinigame [button]", page);
			page = Fixture.Run("click DecreaseDifficulty", "click DecreaseDifficulty", "show");
			Assert.Contains("StartMinigameLockedLevel: 4", page);
			// The chosen difficulty is stored on the minigame level and survives the relaunch
			// below.
			Assert.Equal((int)MinigameDifficulty.Intermediate, Level.Difficulty.Value);

			Fixture.Relaunch(data);
			Fixture.Run("wait 6");
			Assert.Contains("DifficultyLabel: INTERMEDIATE", OpenFromHome());
			// Beginner is unlocked, so starting from it leads to the tutorial page.
			Fixture.Run("click DecreaseDifficulty", "click StartMinigame", "wait 1");
			Assert.IsType<MinigameTutorialPage>(Fixture.TopPage());
		}

		[Fact]
		public void TutorialShowsTipsInTurnThenADidYouKnowAndStartFadesIntoTheGame()
		{
			OpenChooseDifficulty();
			string tutorial = Fixture.Run("click StartMinigame", "wait 1", "show");
			Assert.Contains("titleText: BREAK THE CODE", tutorial);
			Assert.Contains("TutorialText: Type the code one sign at a time.", tutorial);
			Assert.Equal("CodebreakerBeginner1", Fixture.Private<Image>(Fixture.TopPage(), "TutorialImage").sprite.name);
			// Going back and starting again moves the tutorial on to its next tip. After the tips
			// comes a "did you know" page.
			Assert.Contains("titleText: USE YOUR TIP", Fixture.Run("click BackButton", "wait 1", "click StartMinigame", "wait 1", "show"));
			tutorial = Fixture.Run("click BackButton", "wait 1", "click StartMinigame", "wait 1", "show");
			Assert.Contains("titleText: DID YOU KNOW?", tutorial);
			Assert.Contains("TutorialText: The Enigma machine", tutorial);

			Fixture.Run("click StartMinigame");
			// Right after the final click the screen fade is fully opaque. By 0.2 s the minigame
			// page exists under the stack.
			Assert.Equal(1f, Fixture.Private<float>(Singleton<ScreenFade>.Instance, "m_FadeAlpha"));
			Fixture.Run("wait 0.2");
			Assert.NotNull(PagesSystem.PageStack.Instance.GetComponentInChildren<MinigamePage>(true));
		}

		[Fact]
		public void MinigamePageStartsAfterTheCountdownPausesAndExitsWithNoExperience()
		{
			OpenChooseDifficulty();
			// At 0.5 s the countdown is still running, and the game waits in ShowingTutorial with
			// the full 30 s on its timer.
			Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 0.5");
			var page = PagesSystem.PageStack.Instance.GetComponentInChildren<MinigamePage>(true);
			CodebreakerMinigame game = page.GetComponentInChildren<CodebreakerMinigame>(true);
			Assert.IsType<MinigameCountdownPage>(Fixture.TopPage());
			Assert.Equal(MinigameState.ShowingTutorial, game.State.Value);
			Assert.Equal("00:30", game.Ui.Timer.text);

			Fixture.Run("wait 3");
			Assert.Same(page, Fixture.TopPage());
			Assert.Equal(MinigameState.Playing, game.State.Value);
			Assert.Contains(AnalyticsService.Records, r => r.EventName == "Game started");

			Assert.Contains("PauseOverlay/ResumeButton [button]", Fixture.Run("click PauseButton", "show"));
			// Pausing sets timeScale to 0, so TimeLeft does not change during the 2 s wait.
			Assert.Equal(0f, Time.timeScale);
			float left = game.TimeLeft.Value;
			Fixture.Run("wait 2");
			Assert.Equal(left, game.TimeLeft.Value);
			Fixture.Run("click ResumeButton");
			Assert.Equal(1f, Time.timeScale);
			// Escape toggles the pause on and then off.
			Fixture.Run("key Escape");
			Assert.Equal(0f, Time.timeScale);
			Fixture.Run("key Escape");
			Assert.Equal(1f, Time.timeScale);
			// An application pause puts the game in Paused. After resuming, losing focus sets
			// timeScale back to 0.
			EngineLoop.SendApplicationPause(true);
			Assert.Equal(MinigameState.Paused, game.State.Value);
			Fixture.Run("click ResumeButton");
			EngineLoop.SendApplicationFocus(false);
			Assert.Equal(0f, Time.timeScale);

			// Exiting restores timeScale to 1, grants no experience and records a "Game quit"
			// event.
			Fixture.Run("click ExitButton", "wait 1");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, Level.Experience.Value);
			Assert.Contains(AnalyticsService.Records, r => r.EventName == "Game quit");
		}

		[Fact]
		public void CountdownShowsAnOpenChallengeWhileCountingThreeTwoOne()
		{
			OpenChooseDifficulty();
			// Every challenge except Linguist is completed, so the countdown has exactly one open
			// challenge to show.
			foreach (Challenge done in Prefab.ChallengeManager.Challenges.Where(c => c.CoolTitle != "Linguist"))
			{
				ChallengeSystem.instance.ChallengeCompleted(done);
			}
			string countdown = Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 0.2", "show");
			Assert.Contains("Countdown: 3", countdown);
			Assert.Contains("ChallengeElement/CoolTitle: LINGUIST", countdown);
			Assert.Contains("Countdown: 2", Fixture.Run("wait 1", "show"));
			Assert.Contains("Countdown: 1", Fixture.Run("wait 1", "show"));
			Fixture.Run("wait 1");
			Assert.IsType<MinigamePage>(Fixture.TopPage());
		}

		[Fact]
		public void CountdownHidesTheChallengeAreaWhenEveryChallengeIsDone()
		{
			OpenChooseDifficulty();
			foreach (Challenge done in Prefab.ChallengeManager.Challenges)
			{
				ChallengeSystem.instance.ChallengeCompleted(done);
			}
			string countdown = Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait 0.2", "show");
			Assert.Contains("Countdown: 3", countdown);
			Assert.DoesNotContain("ChallengeElement", countdown);
		}

		[Fact]
		public void RoundIsSetUpByTheDifficultyPreset()
		{
			OpenChooseDifficulty();
			CodebreakerMinigame game = Play(0.5f);
			// The Beginner keypad has 8 keys in grid order: the digits 3, 2, 1, 6, 5, 4 and two
			// blanks. The code is 4 of those digits, with 10 attempts.
			Assert.Equal(new[] { "3", "2", "1", "6", "5", "4", "", "" }, Keys(game));
			Assert.Equal(4, Code(game).Length);
			Assert.All(Code(game), sign => Assert.Contains(sign, "321654"));
			Assert.All(game.PreviousPasswords, row => Assert.Equal(4, row.SpawnedKeys.Length));
			Assert.Equal("10", game.Ui.RemainingAttempts.text);
			Assert.Equal("00:30", game.Ui.Timer.text);
			Assert.True(game.Ui.tipUI.TipButton.interactable);

			Fixture.Run("wait 3", "click PauseButton", "click ExitButton", "wait 1");
			// Adds enough experience for level 12 and levels up until TryToLevelUp returns false,
			// which unlocks Veteran.
			int veteran = ProfileLevel.Instance.minigameProgressionData.GetRequiredXPToBeLevel(12);
			Level.AddExperience(veteran);
			while (Level.TryToLevelUp())
			{
			}
			Level.UpdateLastObservedExperience();
			Fixture.Run("click BackButton", "wait 1", "click CodebreakerButton/Button", "wait 1");
			// Three increases move from Beginner to Veteran.
			Fixture.Run("click IncreaseDifficulty", "click IncreaseDifficulty", "click IncreaseDifficulty");
			game = Play(0.5f);
			// The Veteran code is a 7-letter word from the dictionary resource. Every letter in it
			// has its upper-case key among the 8 keys, with 8 attempts and one minute.
			string word = new string(Code(game));
			var dictionary = JsonUtility.FromJson<WordsDictionary>(Resources.Load<TextAsset>("codebreakerDictionary").text);
			Assert.Contains(word, dictionary.words7);
			string[] keys = Keys(game);
			Assert.Equal(8, keys.Length);
			Assert.All(word, letter => Assert.Contains(char.ToUpper(letter).ToString(), keys));
			Assert.All(game.PreviousPasswords, row => Assert.Equal(7, row.SpawnedKeys.Length));
			Assert.Equal("08", game.Ui.RemainingAttempts.text);
			Assert.Equal("01:00", game.Ui.Timer.text);
		}

		[Fact]
		public void SignsAreJudgedPerPositionAWrongRowUsesAnAttemptAndTheTipTypesTheRightSign()
		{
			OpenChooseDifficulty();
			CodebreakerMinigame game = Play(4f);
			char[] code = Code(game);
			// Picks a keypad digit that differs from the code's first sign, so that slot is judged
			// wrong.
			char wrong = "321654".First(sign => sign != code[0]);
			Type(wrong, code[1]);
			Assert.False(Slot(game, 0, 0).IsCorrectlyGuessedKey);
			Assert.True(Slot(game, 0, 1).IsCorrectlyGuessedKey);
			// Each sign is judged by its position: the wrong first sign is shown in red and the
			// right second sign in green.
			Assert.EndsWith("<color=#FF0000> " + wrong + "</color><color=#00FF00> " + code[1] + "</color>", game.Ui.PlayerPasscode.text);

			Type(code[2], code[3]);
			Fixture.Run("wait 1");
			// Completing the row uses an attempt. The typed row moves to row 1, and row 0 is left
			// without any correctly guessed key.
			Assert.Equal("09", game.Ui.RemainingAttempts.text);
			Assert.Equal(new[] { wrong, code[1], code[2], code[3] }.Select(c => c.ToString()), Row(game, 1).Select(k => Fixture.Private<Text>(k, "Key").text));
			Assert.DoesNotContain(Row(game, 0), k => k.IsCorrectlyGuessedKey);

			// The tip types the right first sign into slot 0 and then disables its button.
			Fixture.Run("click TipButton");
			Assert.True(Slot(game, 0, 0).IsCorrectlyGuessedKey);
			Assert.Equal(code[0].ToString(), Fixture.Private<Text>(Slot(game, 0, 0), "Key").text);
			Assert.False(game.Ui.tipUI.TipButton.interactable);
			Type(code.Skip(1).ToArray());
			// "key S" skips ahead; the absence of OBJECTIVE FAILED shows that the round was won.
			Assert.DoesNotContain("OBJECTIVE FAILED", Fixture.Run("wait 1.5", "key S", "show"));
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
		}

		[Fact]
		public void AWinScoresItsBreakdownKeepsTheHighscoreAndDoneGoesBack()
		{
			OpenChooseDifficulty();
			CodebreakerMinigame game = Play(4f);
			Type(Code(game));
			// The tip is refused once the code is broken, so its bonus stays.
			Fixture.Run("click TipButton");
			// Worked example: with 25.34 s left, 30 + RoundToInt(253.4) + 10 * 50 + 1 * 40 = 30 +
			// 253 + 500 + 40 = 823.
			int expected = 30 + Mathf.RoundToInt(game.TimeLeft.Value * 10) + 10 * 50 + 1 * 40;
			Assert.Equal(expected, game.GetResult().ScoreBreakdown.GetTotalScore());

			string result = Fixture.Run("wait 1.5", "key S", "show");
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.Contains("scoreText: " + expected, result);
			result = Fixture.Run("wait 1.5", "show");
			Assert.Contains("BreakdownRow(Clone): TIME REMAINING BONUS", result);
			Assert.Contains("BreakdownRow(Clone)/Points: +500", result);
			Assert.Contains("BreakdownRow(Clone)/Points: +40", result);
			Assert.Contains("BreakdownRow(Clone)/Points: X1", result);
			// The total becomes the highscore and also the minigame and profile experience.
			Assert.Equal(expected, ObscuredPrefs.GetInt("Highscore_Codebreaker"));
			Assert.Equal(expected, Level.Experience.Value);
			Assert.Equal(expected, ProfileLevel.Instance.GetExperience());

			Assert.Contains("Done [button]", result);
			Fixture.Run("click Done", "wait 0.4");
			Assert.IsType<MinigameChooseDifficultyPage>(Fixture.TopPage());
		}

		[Fact]
		public void ASkipDuringTheRevealEndsItFullyRevealed()
		{
			OpenChooseDifficulty();
			CodebreakerMinigame game = Play(4f);
			Type(Code(game));
			// Steps up to 600 frames until the result page is on top.
			for (int frame = 0; frame < 600 && !(Fixture.TopPage() is MinigameResultPage); frame++)
			{
				EngineLoop.Step();
			}
			var counter = Fixture.Private<ScoreCounter>(Fixture.TopPage(), "ScoreCounter");
			var reveal = counter.GetComponent<RectTransform>();
			// Steps on until the reveal has scaled past 1.05, in the middle of its animation,
			// before the skip.
			for (int frame = 0; frame < 600 && reveal.localScale.x <= 1.05f; frame++)
			{
				EngineLoop.Step();
			}
			Assert.InRange(reveal.localScale.x, 1.05f, 1.15f);
			Fixture.Run("key S", "wait 1");
			// The skip jumps to the end of the curve and fills the reveal image.
			Assert.Equal(counter.revealScaleCurve.Evaluate(1f), reveal.localScale.x);
			Assert.Equal(1f, counter.revealImage.GetComponent<Image>().fillAmount);
		}

		[Fact]
		public void TimeRunningOutLosesWithNoScoreAndKeepsTheHighscore()
		{
			OpenChooseDifficulty();
			ObscuredPrefs.SetInt("Highscore_Codebreaker", 500);
			CodebreakerMinigame game = Play(4f);
			// After 28 s the 30 s round is still running.
			Fixture.Run("wait 28");
			Assert.Equal(MinigameState.Playing, game.State.Value);
			// A touch while the score still counts down shows the total at once.
			Fixture.Run("wait 1.4");
			Assert.NotEqual("0", Fixture.Private<ScoreCounter>(Fixture.TopPage(), "ScoreCounter").scoreText.text);
			// The touch count is held at 1 only over the 0.1 s wait and is reset afterwards, so
			// later frames see no touch.
			Input.SetTouchCount(1);
			string result = Fixture.Run("wait 0.1", "show");
			Input.SetTouchCount(0);
			Assert.IsType<MinigameResultPage>(Fixture.TopPage());
			Assert.Contains("BreakdownRow(Clone): OBJECTIVE FAILED", result);
			Assert.Contains("scoreText: 0", result);
			// A lost round keeps the stored 500 and gives no experience.
			Assert.Equal(500, ObscuredPrefs.GetInt("Highscore_Codebreaker"));
			Assert.Equal(0, Level.Experience.Value);
		}

		[Fact]
		public void ARoundPreparedAgainOnTheSameGameTypesOneSignATipPress()
		{
			OpenChooseDifficulty();
			CodebreakerMinigame game = Play(4f);
			try
			{
				// The debug values, including 3 tips, apply when the game is prepared again. After
				// one tip press, 2 tips remain and typing has moved on to position 1.
				CodebreakerGameModifier.UseDebugValues = true;
				CodebreakerGameModifier.NumberOfTips = 3;
				game.Prepare(MinigameDifficulty.Beginner);
				game.StartGame();
				Fixture.Run("click TipButton");
				Assert.Equal(2, Fixture.Private<int>(game, "_numberOfTipsLeft"));
				Assert.Equal(1, Fixture.Private<int>(game, "_currentCodeSignPosition"));
			}
			finally
			{
				CodebreakerGameModifier.UseDebugValues = false;
			}
		}

		[Fact]
		public void TheRoundIsLostOnlyAfterARowBeyondTheAttempts()
		{
			OpenChooseDifficulty();
			CodebreakerMinigame game = Play(4f);
			char wrong = "321654".First(sign => sign != Code(game)[0]);
			// Ten wrong rows use up all 10 attempts, yet the game keeps playing at "00".
			for (int row = 0; row < 10; row++)
			{
				Type(wrong, wrong, wrong, wrong);
				Fixture.Run("wait 0.6");
			}
			Assert.Equal("00", game.Ui.RemainingAttempts.text);
			Assert.Equal(MinigameState.Playing, game.State.Value);
			// Only the eleventh wrong row ends the game as lost.
			Type(wrong, wrong, wrong, wrong);
			Assert.Equal(MinigameState.Finished, game.State.Value);
			Assert.False(game.GetResult().Success);
		}

		[Fact]
		public void DebugPageTuningPanelSetsTheNextRound()
		{
			OpenChooseDifficulty();
			string panel = Fixture.Run("click OpenDebug", "wait 1", "show");
			Assert.IsType<CodebreakerDebugPage>(Fixture.TopPage());
			Assert.Contains("TitleText: Codebreaker DEBUG", panel);
			Assert.Contains("PasswordSizeVCU/Label: PasswordSize", panel);
			// Hiding the modification window removes its controls from the dump, and the next
			// click shows them again.
			Assert.DoesNotContain("PasswordSizeVCU", Fixture.Run("click HideModificationWindowButton", "show"));
			Fixture.Run("click ShowModificationWindowButton");
			try
			{
				SetToggle("UseDebugValuesToggle", true);
				SetToggle("UseNumberToggle", true);
				SetToggle("UseAlfabetToggle", false);
				SetToggle("UseSignsToggle", false);
				// From these presses the panel ends at keyboard 7, password 5, attempts 3 and time
				// 10 s, which the next round uses.
				Click("KeyboardSizeVCU/Decrease", 3);
				Click("KeyboardSizeVCU/Increase", 1);
				Click("PasswordSizeVCU/Decrease", 5);
				Click("PasswordSizeVCU/Increase", 1);
				Click("AttemptsVCU/Decrease", 20);
				Click("AttemptsVCU/Increase", 2);
				Click("TimeVCU/Decrease", 12);
				Click("TimeVCU/Increase", 1);
				panel = Fixture.Run("show");
				Assert.Contains("KeyboardSizeVCU/Value: 7", panel);
				Assert.Contains("TimeVCU/Value: 10", panel);

				Fixture.Run("click BackButton", "wait 1");
				CodebreakerMinigame game = Play(0.5f);
				// A keyboard of 7 adds the digit 9 and leaves one blank key.
				Assert.Equal(new[] { "3", "2", "1", "6", "5", "4", "9", "" }, Keys(game));
				Assert.Equal(5, Code(game).Length);
				Assert.Equal("03", game.Ui.RemainingAttempts.text);
				Assert.Equal("00:10", game.Ui.Timer.text);
			}
			finally
			{
				CodebreakerGameModifier.UseDebugValues = false;
			}
		}

		private static Minigame Prefab
		{
			get { return Example.Scenes.Page<MissionsPage>().CodebreakerMinigame; }
		}

		private static ProfileMinigameLevel Level
		{
			get { return ProfileLevel.Instance.GetMinigameLevel(Prefab); }
		}

		/// <summary>A new player on the Codebreaker's choose difficulty page.</summary>
		private static string OpenChooseDifficulty()
		{
			string data = Fixture.StartAtHome();
			OpenFromHome();
			return data;
		}

		/// <summary>From the home page to the Codebreaker's choose difficulty page (past the welcome page if it shows).</summary>
		private static string OpenFromHome()
		{
			return Fixture.Run("click Missions", "wait 1", "click ForwardButton", "wait 1", "click CodebreakerButton/Button", "wait 1", "show");
		}

		/// <summary>Starts a round from choose difficulty and waits; from 3.5 s on, it is being played.</summary>
		private static CodebreakerMinigame Play(float seconds)
		{
			Fixture.Run("click StartMinigame", "wait 1", "click StartMinigame", "wait " + seconds);
			return PagesSystem.PageStack.Instance.GetComponentInChildren<CodebreakerMinigame>(true);
		}

		/// <summary>The signs on the keypad's keys, in grid order; "" for a blank key.</summary>
		private static string[] Keys(CodebreakerMinigame game)
		{
			// A blank key has its label object inactive and is reported as "".
			return game.KeypadSpawner.GetComponentsInChildren<Keypad>(true).Select(k => k.KeypadLable.gameObject.activeSelf ? k.KeypadLable.text : "").ToArray();
		}

		private static char[] Code(CodebreakerMinigame game)
		{
			return Fixture.Private<char[]>(game, "_passcode");
		}

		private static void Type(params char[] signs)
		{
			foreach (char sign in signs)
			{
				// Upper-casing matches a letter from the dictionary word to its key name; for
				// example, 'k' clicks "KeyK".
				Fixture.Run("click Key" + char.ToUpper(sign));
			}
		}

		private static PasswordKey[] Row(CodebreakerMinigame game, int row)
		{
			return game.PreviousPasswords[row].SpawnedKeys;
		}

		private static PasswordKey Slot(CodebreakerMinigame game, int row, int position)
		{
			return Row(game, row)[position];
		}

		private static void SetToggle(string path, bool on)
		{
			// Clicks only when the toggle differs from the wanted state, so a toggle already set
			// is not flipped.
			if (Example.Program.Find(path).GetComponent<Toggle>().isOn != on)
			{
				Fixture.Run("click " + path);
			}
		}

		private static void Click(string path, int times)
		{
			for (int i = 0; i < times; i++)
			{
				Fixture.Run("click " + path);
			}
		}
	}
}
