/*
 * Runs one Codebreaker round. Prepare applies the difficulty preset and picks a passcode, either
 * from the word dictionary or from random keyboard signs; it also builds the keypad and the rows
 * of earlier entries and resets the counters, timer and tips. The player enters one sign at a time
 * through PlayerPressedKey, which a tip also uses. Each full row is checked, and a wrong row costs
 * an attempt and scrolls the rows up before the next entry. The round ends with a win, with
 * attempts running out, or with the timer in Update reaching zero. Each of these sets the state to
 * Finished, and the subscription made in Prepare then saves the high score and stops the music.
 */
using System;
using System.Collections;
using System.Linq;
using Audio;
using CodeStage.AntiCheat.ObscuredTypes;
using Leaderboard;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.Codebreaker
{
    using static Audio.AudioMasterSystem;

    /// <summary>
    /// Main class responsible for controling minigame.
    /// </summary>
    public class CodebreakerMinigame : Minigame
    {
        public const string MiniGameName = "NAVY";

        public CodebreakersUI Ui;
        public CodebreakerAudioLib Audio;

        /// <summary>
        /// Rows of entered passwords: index 0 is the row being typed and higher indexes hold older
        /// rows, which ScrollPasswords shifts down.
        /// </summary>
        public PasswordShow[] PreviousPasswords;
        public KeypadSpawner KeypadSpawner;

        /// <summary>
        /// Static, so the count survives between rounds; PlayerWon raises it and the UI shows it.
        /// </summary>
        public static int Debug_TempNumberOfVictories = 0;

        private readonly ReactiveProperty<MinigameState> _state = new ReactiveProperty<MinigameState>();

        private int _numberOfTries;
        private int _numberOfTipsLeft = 3;
        private int _remainingAttempts = 12;
        /// <summary>
        /// Counts positions guessed right for the first time since the last wrong full row;
        /// reaching 3 in word mode attempts the Bee challenge.
        /// </summary>
        private int passwordGuessedCombo;
        private ReactiveProperty<float> _gameTimeLeft = new ReactiveProperty<float>();
        private IDisposable _finishedSubscription;

        /// <summary>
        /// _passcode is the answer. _currentPlayerPasscode holds the row being typed and is
        /// replaced after each scroll. _positionsPlayerGuessed marks every position ever guessed
        /// right and is reset only in Prepare.
        /// </summary>
        private char[] _passcode;
        private char[] _currentPlayerPasscode;
        private bool[] _positionsPlayerGuessed;

        /// <summary>
        /// Index of the next sign to enter in the current row, from 0 up to the password length.
        /// </summary>
        private int _currentCodeSignPosition;
        /// <summary>
        /// Set on a win so that Update stops the countdown during the one-second delay before
        /// Finished.
        /// </summary>
        private bool _endOfGame;
        /// <summary>
        /// Position of the rows' parent at Prepare; each scroll restores it.
        /// </summary>
        private Vector3 _parentBasePosition;
        private LTDescr tween;

        public override IReadOnlyReactiveProperty<MinigameState> State { get { return _state; } }
        /// <summary>
        /// Always the first row, the one being typed.
        /// </summary>
        public PasswordShow CurrentPassword { get { return PreviousPasswords[0]; } }
        public IReadOnlyReactiveProperty<float> TimeLeft { get { return _gameTimeLeft; } }
        public override string GameName { get { return MiniGameName; } }

        /// <summary>
        /// Prepares game based on difficulty.
        /// </summary>
        /// <param name="difficulty"></param>
        public override void Prepare(MinigameDifficulty difficulty)
        {
            _endOfGame = false;
            _state.Value = MinigameState.ShowingTutorial;
            passwordGuessedCombo = 0;
            _difficulty = difficulty;
            // The preset has to be applied here, before the settings are read below.
            CodebreakerGameModifier.SetValuesToDifficulty(_difficulty);
            LeaderboardSelector.MarkCodebreakerAsNeedingUpdate();
            _currentCodeSignPosition = 0;
            _numberOfTries = 0;
            _remainingAttempts = CodebreakerGameModifier.RemainingAttempts;

            Ui.SetUp(this);
            int KeyboardSize = CodebreakerGameModifier.KeyboardSize;
            int PasswordSize = CodebreakerGameModifier.PasswordSize;
            char[] avaiableSigns;

            // A word password is used only when word mode is on and the length fits the
            // dictionary's range. In that path the keyboard is built from the password; in the
            // other path the password is drawn from the keyboard, so the two calls run in opposite
            // order.
            if (CodebreakerGameModifier.UseWords == true && PasswordSize >= WordsDictionary.MIN_WORD_SIZE && PasswordSize <= WordsDictionary.MAX_WORD_SIZE)
            {
                Debug.Log("Password form Dic");
                _passcode = CharTable.SelectPassword(PasswordSize);
                avaiableSigns = KeypadSpawner.SpawnKeyboardForPassword(_passcode, KeyboardSize, this);
            }
            else
            {
                Debug.Log("random password ");
                avaiableSigns = KeypadSpawner.SpawnKeyboard(CharTable.GetKeyboardSignsForDifficulty(difficulty), KeyboardSize, CodebreakerGameModifier.RandomizeKeyboard, this);
                _passcode = CharTable.GenerateNewPassCode(avaiableSigns, PasswordSize);
            }

            // Every row gets the same length and sign set, so the rows that ScrollPasswords copies
            // line up key for key.
            for (int i = 0; i < PreviousPasswords.Length; i++)
            {
                PreviousPasswords[i].PreparePassword(PasswordSize, avaiableSigns, this);
            }

            _positionsPlayerGuessed = new bool[PasswordSize];
            _currentPlayerPasscode = new char[PasswordSize];

            // Making the tip UI the last sibling draws it above the other children of its parent.
            Ui.tipUI.transform.SetAsLastSibling();

            Ui.UpdateVictories(CodebreakerMinigame.Debug_TempNumberOfVictories);
            Ui.UpdateNumberOfTries(_numberOfTries);
            Ui.SetRemainingAttempts(_remainingAttempts);
            Ui.NewPlayerPassword(true);


            _gameTimeLeft.Value = CodebreakerGameModifier.Timer;
            _numberOfTipsLeft = CodebreakerGameModifier.NumberOfTips;
            // The previous round's listener is removed first, so a TipUI prepared more than once
            // still runs the handler once a press.
            Ui.tipUI.TipButton.onClick.RemoveListener(OnTipButtonPressed);
            Ui.tipUI.TipButton.onClick.AddListener(OnTipButtonPressed);
            Ui.tipUI.OnTipButtonDown = () => PlayAudioOnce(Audio.KeyDown);
            Ui.tipUI.UpdateActiveTip(_numberOfTipsLeft, CodebreakerGameModifier.NumberOfTips);
            // Shows the start time as mm:ss; for example 45 s gives 0 minutes and 45 seconds,
            // shown as "00:45". Update uses the same formula every frame.
            int minutes = Mathf.FloorToInt(_gameTimeLeft.Value / 60f);
            int seconds = Mathf.FloorToInt(_gameTimeLeft.Value % 60f);
            Ui.Timer.text = string.Format("{0}:{1}", minutes.ToString("00"), seconds.ToString("00"));

            // Saves the score and stops the music once, when the state becomes Finished. The
            // subscription replaces the previous round's and is tied to this component's lifetime
            // by AddTo.
            if (_finishedSubscription != null)
            {
                _finishedSubscription.Dispose();
            }
            _finishedSubscription = State.Where(state => state == MinigameState.Finished).Subscribe(_ =>
            {
                SendScoreToLeaderboards();
                StopPlayingBackgroundMusicSource();
            }).AddTo(this);

            // Captured after the rows are prepared, so each scroll can snap the parent back to
            // this position.
            _parentBasePosition = CurrentPassword.transform.parent.position;

            Audio.Init();
        }

        /// <summary>
        /// Stores the round's total as the high score only if it beats the stored one, then submits
        /// the stored value, which is now the better of the two.
        /// </summary>
        private void SendScoreToLeaderboards()
        {
            int currentScore = GetResult().ScoreBreakdown.GetTotalScore();
            if (currentScore > GetHighscore())
            {
                SetHighscore(currentScore);
            }

            LeaderboardSelector.RecordScoreCodebreaker(GetHighscore());
        }

        /// <summary>
        /// Event method called when user presses tip button.
        /// </summary>
        private void OnTipButtonPressed()
        {
            // All keypads are switched on and off together, so the first keypad's interactable
            // flag shows whether input is accepted; this blocks tips during a scroll and after a
            // win. A tip enters the correct sign at the current position through the normal key
            // path, so it counts toward combos and row checks like a typed key.
            if (_numberOfTipsLeft > 0 && KeypadSpawner.Keypads[0].KeypadButton.interactable)
            {
                PlayerPressedKey(_passcode[_currentCodeSignPosition]);
                _numberOfTipsLeft--;
                Ui.tipUI.UpdateActiveTip(_numberOfTipsLeft, CodebreakerGameModifier.NumberOfTips);
                PlayAudioOnce(Audio.KeyUp);
            }
        }

        /// <summary>
        /// Starts the game.
        /// </summary>
        public override void StartGame()
        {
            // The heartbeat loop stops by itself once the state is Finished.
            _state.Value = MinigameState.Playing;
            StartCoroutine(AudioEffectHeartbeat());
            PlayBackgroundMusicAudio(Audio.BackgroundMusic);
            KeypadSpawner.MakeAllKeypadsActive();
            // Highlights the first key at once; the typewriter head moves to it after half a
            // second.
            CurrentPassword.SpawnedKeys[_currentCodeSignPosition].MakeCurrent();

            StartCoroutine(Utilities.WaitAndDoAction(0.5f, () =>
            {
                Ui.UpdateTypeWriterHeadPosition(CurrentPassword.SpawnedKeys[_currentCodeSignPosition].transform.position.x);
                PlayAudioOnce(Audio.TypeWriterReturn);
            }));
        }

        /// <summary>
        /// Pauses the game.
        /// </summary>
        public override void PauseGame()
        {
            _state.Value = MinigameState.Paused;
        }

        /// <summary>
        /// Resumes the game.
        /// </summary>
        public override void ResumeGame()
        {
            _state.Value = MinigameState.Playing;
        }

        /// <summary>
        /// Gets game result.
        /// </summary>
        /// <returns></returns>
        public override MinigameResult GetResult()
        {
            // A round succeeds only when attempts did not drop below zero and time remains; a
            // timeout sets attempts to 0, so it fails on time. Each bonus is a rounded product:
            // 20.4 s left gives 204, 3 attempts give 150 and 1 tip gives 40. The difficulty entry
            // is the difficulty's integer value plus 1 and is marked as a multiplier.
            bool isSuccess = _remainingAttempts >= 0 && _gameTimeLeft.Value > 0;
            ScoreBreakdown scoreBreakdown = new ScoreBreakdown(CodebreakerGameModifier.GetCodeSizeBonus(_difficulty), isSuccess,
                new ScoreBreakdown.ScoreEntry("Time Remaining Bonus", Mathf.RoundToInt(_gameTimeLeft.Value * CodebreakerGameModifier.POINTS_PER_SECOND), ScoreBreakdown.ScoreAffector.Add),
                new ScoreBreakdown.ScoreEntry("Attempts Remaining Bonus", Mathf.RoundToInt(_remainingAttempts * CodebreakerGameModifier.POINTS_PER_REMAINING_ATTEMPTS), ScoreBreakdown.ScoreAffector.Add),
                new ScoreBreakdown.ScoreEntry("Tip Remaining Bonus", Mathf.RoundToInt(_numberOfTipsLeft * CodebreakerGameModifier.POINTS_PER_REMAINING_TIPS), ScoreBreakdown.ScoreAffector.Add),
            new ScoreBreakdown.ScoreEntry("Difficulty Multiplier", (int)_difficulty + 1, ScoreBreakdown.ScoreAffector.Multiply));
            return new MinigameResult(isSuccess, scoreBreakdown);
        }

        /// <summary>
        /// Gets the currently guessed passcode fragements.
        /// </summary>
        /// <returns></returns>
        public string GetCurrentlyGuessedPasscodeFragements()
        {
            // Builds a space-separated string over the whole passcode, with X for each position
            // never guessed right; for the passcode CAT with C and T found, it returns " C X T".
            string result = string.Empty;
            for (int i = 0; i < _passcode.Length; i++)
            {
                if (_positionsPlayerGuessed[i] == true)
                {
                    result = result + " " + _passcode[i];
                }
                else
                {
                    result += " X";
                }
            }

            return result;
        }

        /// <summary>
        /// Plays the pressed key.
        /// </summary>
        /// <param name="sign">The sign.</param>
        /// <returns>True if specified sign is at the correct position.</returns>
        public bool PlayerPressedKey(char sign)
        {
            bool isCorrectSign = false;
            // Each entered sign is stored even when wrong, because the row check compares all of
            // them.
            _currentPlayerPasscode[_currentCodeSignPosition] = sign;

            if (sign == _passcode[_currentCodeSignPosition])
            {
                // Only the first correct hit at a position raises the combo, so entering an
                // already known sign in a later row adds nothing.
                if (_positionsPlayerGuessed[_currentCodeSignPosition] == false)
                {
                    passwordGuessedCombo++;
                    if (passwordGuessedCombo >= 3 && CodebreakerGameModifier.UseWords == true)
                    {
                        ChallengeManager.TryCompleteChallenge("Bee");
                    }
                }
                // Sets both the position's guessed flag and the return value to true.
                isCorrectSign = _positionsPlayerGuessed[_currentCodeSignPosition] = true;

            }

            Ui.PlayerPasswordAdd(sign, isCorrectSign);
            CurrentPassword.SpawnedKeys[_currentCodeSignPosition].SendKeyFromKeypad(sign, isCorrectSign);
            // Tells the previous key whether it and this key are both correct; the first key has
            // no previous key.
            if (_currentCodeSignPosition > 0)
            {

                if (isCorrectSign && CurrentPassword.SpawnedKeys[_currentCodeSignPosition - 1].IsCorrectlyGuessedKey)
                {
                    CurrentPassword.SpawnedKeys[_currentCodeSignPosition - 1].SetNeighbourCorrectSign(true);
                }
                else
                {
                    CurrentPassword.SpawnedKeys[_currentCodeSignPosition - 1].SetNeighbourCorrectSign(false);
                }
            }

            _currentCodeSignPosition++;
            // After the last sign the whole row decides: a match wins, and otherwise the combo
            // resets and a new row starts.
            if (_currentCodeSignPosition >= _passcode.Length)
            {
                if (CheckIfPlayerPasswordIsCorrect() == true)
                {
                    TryToUnlockChallenges();
                    PlayerWon();
                }
                else
                {
                    passwordGuessedCombo = 0;
                    StartNewPlayerPassword();
                }
            }
            else
            {
                CurrentPassword.SpawnedKeys[_currentCodeSignPosition].MakeCurrent();
                Ui.UpdateTypeWriterHeadPosition(CurrentPassword.SpawnedKeys[_currentCodeSignPosition].transform.position.x);
            }

            return isCorrectSign;
        }

        /// <summary>
        /// Starts the new player password.
        /// </summary>
        private void StartNewPlayerPassword()
        {
            // Each wrong row costs one attempt. Finished is set only when the count goes below
            // zero, so with 10 attempts the eleventh wrong row ends the game.
            _numberOfTries++;
            _remainingAttempts--;

            if (_remainingAttempts < 0)
            {
                // Keypads are disabled before Finished, so no further key press reaches
                // PlayerPressedKey.
                KeypadSpawner.MakeAllKeypadsActive(false);
                _state.Value = MinigameState.Finished;
            }
            else
            {
                // Reset before the scroll, so the coroutine highlights key 0 of the new row.
                _currentCodeSignPosition = 0;

                Ui.SetRemainingAttempts(_remainingAttempts);
                Ui.UpdateNumberOfTries(_numberOfTries);

                StartCoroutine(ScrollPasswords());
            }
        }

        /// <summary>
        /// Animates the rows up by one row's height, then snaps the parent back and copies each
        /// row's keys into the row below. The rows therefore appear shifted while their transforms
        /// stay fixed. Keypads are off for the whole animation and are switched on again at the
        /// end.
        /// </summary>
        private IEnumerator ScrollPasswords(float time = 0.5f)
        {
            Transform passwordsParent = CurrentPassword.transform.parent;
            // Vertical gap between the current row and the next one, used for both the rows'
            // motion and the background's motion.
            float distance = (PreviousPasswords[1].transform.position - CurrentPassword.transform.position).y;
            var moveRoutine = StartCoroutine(Move(passwordsParent, distance, time));
            Ui.BackgroundScroll.MoveBy(distance, time);
            LeanTween.alphaCanvas(PreviousPasswords[PreviousPasswords.Length - 1].canvasGroup, 0, time).setEaseInOutSine(); // we should wait for it, but don't bother
            PlayAudioOnce(Audio.TypeWriterReturn);
            Ui.UpdateTypeWriterHeadPosition(CurrentPassword.SpawnedKeys[0].transform.position.x);
            KeypadSpawner.MakeAllKeypadsActive(false);
            yield return moveRoutine;

            passwordsParent.position = _parentBasePosition;
            Ui.BackgroundScroll.CheckIfAboveLimit();
            PreviousPasswords[PreviousPasswords.Length - 1].canvasGroup.alpha = 1;

            // Copies from the last row toward the first, so each row is read before it is
            // overwritten.
            for (int i = PreviousPasswords.Length - 1; i > 0; i--)
            {
                PreviousPasswords[i].CopyPassword(PreviousPasswords[i - 1].SpawnedKeys);
            }

            for (int i = 0; i < CurrentPassword.SpawnedKeys.Length; i++)
            {
                CurrentPassword.SpawnedKeys[i].MakeInactive();
            }

            CurrentPassword.SpawnedKeys[_currentCodeSignPosition].MakeCurrent();
            // A fresh array, so signs from the previous row cannot count in the next check.
            _currentPlayerPasscode = new char[_passcode.Length];

            Ui.NewPlayerPassword();
            KeypadSpawner.MakeAllKeypadsActive();
        }

        /// <summary>
        /// Moves t vertically by distance over length seconds with sine easing. Time is clamped to
        /// length, so the last step lands exactly on the end, and the do-while runs at least one
        /// frame.
        /// </summary>
        private IEnumerator Move(Transform t, float distance, float length)
        {
            float time = 0;
            float start = t.transform.position.y;
            float end = t.transform.position.y + distance;
            Vector3 pos = t.transform.position;

            do
            {
                yield return new WaitForEndOfFrame();
                time = Mathf.Min(length, time + Time.deltaTime);
                pos.y = LeanTween.easeInOutSine(start, end, time / length);
                t.transform.position = pos;
            } while (time < length);
        }

        /// <summary>
        /// Players won.
        /// </summary>
        private void PlayerWon()
        {
            // Disabling the keypads and setting _endOfGame stops input and the timer at once;
            // stats and Finished follow one second later, so the result uses the time left at the
            // moment of the win.
            Debug_TempNumberOfVictories++;
            Ui.UpdateVictories(Debug_TempNumberOfVictories);

            KeypadSpawner.MakeAllKeypadsActive(false);

            _endOfGame = true;
            StartCoroutine(Utilities.WaitAndDoAction(1, () =>
            {
                switch (_difficulty)
                {
                    case MinigameDifficulty.Beginner:
                        RecordStat("Lowest Attempts - Numbers", _remainingAttempts, StatGathering.StatType.GetGreater);
                        break;
                    case MinigameDifficulty.Intermediate:
                        RecordStat("Lowest Attempts - 5 Letters", _remainingAttempts, StatGathering.StatType.GetGreater);
                        break;
                    case MinigameDifficulty.Hard:
                        RecordStat("Lowest Attempts - 6 Letters", _remainingAttempts, StatGathering.StatType.GetGreater);
                        break;
                    case MinigameDifficulty.Veteran:
                        RecordStat("Lowest Attempts - 7 Letters", _remainingAttempts, StatGathering.StatType.GetGreater);
                        break;
                    default:
                        break;
                }
                // GetResult runs here, while _endOfGame keeps the time and attempts frozen.
                RecordStat("Best Score", GetResult().ScoreBreakdown.GetTotalScore(), StatGathering.StatType.GetGreater);
                RecordStat("Tips Used", CodebreakerGameModifier.NumberOfTips - _numberOfTipsLeft, StatGathering.StatType.Increase);
                RecordStat("Games Played", 1, StatGathering.StatType.Increase, true);

                _state.Value = MinigameState.Finished;
            }));
        }

        #region UNITY

        /// <summary>
        /// Updates this instance.
        /// </summary>
        private void Update()
        {
            // Counts down only while Playing and before a win, so a pause and the post-win delay
            // both freeze the clock; the time is clamped at 0.
            if (State.Value == MinigameState.Playing && _endOfGame == false)
            {
                _gameTimeLeft.Value = Mathf.Max(0, _gameTimeLeft.Value - Time.deltaTime);

                int minutes = Mathf.FloorToInt(_gameTimeLeft.Value / 60f);
                int seconds = Mathf.FloorToInt(_gameTimeLeft.Value % 60f);

                Ui.Timer.text = string.Format("{0}:{1}", minutes.ToString("00"), seconds.ToString("00"));

                Audio.MakeOtherSoundEffectQuieter(_gameTimeLeft.Value);

                // On timeout, attempts are set to zero and Finished triggers the score save
                // through the subscription made in Prepare.
                if (_gameTimeLeft.Value <= 0)
                {
                    _remainingAttempts = 0;
                    _state.Value = MinigameState.Finished;
                }
            }
        }

        /// <summary>
        /// Coroutine for background heartbeet, it will loop till the game is finished
        /// </summary>
        /// <returns></returns>
        private IEnumerator AudioEffectHeartbeat()
        {
            // Ticks once per real-time second, so the time scale does not affect it. It plays only
            // while Playing, so a pause is silent, and it stops after it sees Finished.
            do
            {
                if (_state.Value == MinigameState.Playing)
                {
                    PlayAudioOnce(Audio.Heartbeat);
                }
                yield return new WaitForSecondsRealtime(1);
            } while (_state.Value != MinigameState.Finished);
        }
        #endregion

        /// <summary>
        /// Check if the player password is correct.
        /// </summary>
        /// <returns></returns>
        private bool CheckIfPlayerPasswordIsCorrect()
        {
            // Compares position by position and stops at the first mismatch.
            for (int i = 0; i < _passcode.Length; i++)
            {
                if (_passcode[i] != _currentPlayerPasscode[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tries to unlock challenges.
        /// </summary>
        private void TryToUnlockChallenges()
        {
            // The checks are independent, so one win can attempt several challenges.
            // _numberOfTries counts the wrong rows before this one, so 0 means solved on the first
            // row and 2 means solved on the third.
            if (_numberOfTries >= 10)
            {
                ChallengeManager.TryCompleteChallenge("Brute");
            }
            if (_numberOfTries == 2)
            {
                ChallengeManager.TryCompleteChallenge("Third");
            }
            // The array's length equals the password length, so this holds for passwords of 7 or
            // more signs.
            if (_currentPlayerPasscode.Count() >= 7)
            {
                ChallengeManager.TryCompleteChallenge("Linguist");
            }
            if (_numberOfTries == 0)
            {
                if (_passcode.All(char.IsLetter))
                {
                    ChallengeManager.TryCompleteChallenge("Enigma");
                }
            }
            if (_numberOfTries == 0)
            {
                if (_passcode.All(char.IsDigit))
                {
                    ChallengeManager.TryCompleteChallenge("Lucky");
                }
            }
            // Attempted only when tips were available and none was used.
            if (_numberOfTipsLeft == CodebreakerGameModifier.NumberOfTips && _numberOfTipsLeft != 0)
            {
                ChallengeManager.TryCompleteChallenge("Tip");
            }
        }

        /// <summary>
        /// Gets the high score.
        /// </summary>
        /// <returns></returns>
        public override int GetHighscore()
        {
            // Read from ObscuredPrefs under the key from GetHighscoreKey.
            return ObscuredPrefs.GetInt(GetHighscoreKey());
        }

        /// <summary>
        /// Sets the high score.
        /// </summary>
        /// <param name="score">The score.</param>
        public override void SetHighscore(int score)
        {
            // Save is called right after setting, so the new value is written out at once.
            ObscuredPrefs.SetInt(GetHighscoreKey(), score);
            ObscuredPrefs.Save();
        }
        protected override string GetHighscoreKey()
        {
            return "Highscore_Codebreaker";
        }
    }
}
