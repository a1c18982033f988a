/*
 * Holds the Codebreaker round settings in static fields so they stay shared between the settings
 * panel and the minigame. Awake copies the current static values into the toggles and adds
 * listeners that write each change back. It then gives each value-change control a bounded
 * increase, a bounded decrease and a callback that writes the value to its label.
 * SetValuesToDifficulty replaces the settings with a fixed preset per difficulty unless
 * UseDebugValues is on. GetCodeSizeBonus supplies the base score that the minigame uses when it
 * builds a result.
 */
using Leaderboard;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.Codebreaker
{
    public class CodebreakerGameModifier : GameModifier
    {
        /// <summary>
        /// Static, so every instance shares the value and it stays until changed; the minigame's
        /// Prepare reads these only after SetValuesToDifficulty has run.
        /// </summary>
        public static bool UseNumbers;
        public static bool UseSigns;
        public static bool RandomizeKeyboard;
        /// <summary>
        /// When true, SetValuesToDifficulty leaves every setting as the panel set it instead of
        /// applying a preset.
        /// </summary>
        public static bool UseDebugValues;
        /// <summary>
        /// Starting time in seconds; the panel moves it in steps of 5 within 5 to 60.
        /// </summary>
        public static float Timer = 30;
        public static int NumberOfTips = 1;
        public static int PasswordSize = 5;
        public static int KeyboardSize = 6;
        public static int RemainingAttempts = 12;
        public static bool UseWords = true;

        /// <summary>
        /// Score rates that the minigame's GetResult multiplies by seconds left, attempts left and
        /// tips left, rounding each product to an int.
        /// </summary>
        public const float POINTS_PER_SECOND = 10;
        public const float POINTS_PER_WORD_SIZE = 30;
        public const float POINTS_PER_REMAINING_ATTEMPTS = 50;
        public const float POINTS_PER_REMAINING_TIPS = 40;

        /// <summary>
        /// Value-change controls; Awake gives each one a label plus increase, decrease and
        /// label-refresh callbacks.
        /// </summary>
        public ValueChangeUI KeyboardSizeVCU;
        public ValueChangeUI PasswordSizeVCU;
        public ValueChangeUI AttemptsVCU;
        public ValueChangeUI TimeVCU;
        public ValueChangeUI TipsVCU;

        /// <summary>
        /// Each toggle mirrors one static flag both ways: Awake sets it from the flag, and every
        /// later change writes back to the flag.
        /// </summary>
        public Toggle UseNumberToggle;
        public Toggle UseAlfabetToggle;
        public Toggle UseSignsToggle;
        public Toggle UseDebugValuesToggle;


        protected override void Awake()
        {
            base.Awake();

            // The toggles are set before any listener is added, so assigning isOn here does not
            // run the write-back handlers.
            UseNumberToggle.isOn = CodebreakerGameModifier.UseNumbers;
            UseAlfabetToggle.isOn = CodebreakerGameModifier.UseWords;
            UseSignsToggle.isOn = CodebreakerGameModifier.UseSigns;
            UseDebugValuesToggle.isOn = CodebreakerGameModifier.UseDebugValues;

            UseNumberToggle.onValueChanged.AddListener(value =>
            {
                CodebreakerGameModifier.UseNumbers = value;
            });

            UseAlfabetToggle.onValueChanged.AddListener(value =>
            {
                CodebreakerGameModifier.UseWords = value;
            });

            UseSignsToggle.onValueChanged.AddListener(value =>
            {
                CodebreakerGameModifier.UseSigns = value;
            });

            UseDebugValuesToggle.onValueChanged.AddListener(value =>
            {
                CodebreakerGameModifier.UseDebugValues = value;
            });

            // Keyboard size stays within 6 to 9: an increase stops at 9 and a decrease stops at 6.
            KeyboardSizeVCU.SetUpIntValueChangeUI("KeyboardSize", () =>
                {
                    if (CodebreakerGameModifier.KeyboardSize < 9)
                    {
                        CodebreakerGameModifier.KeyboardSize++;
                    }
                },
                () =>
                {
                    if (CodebreakerGameModifier.KeyboardSize > 6)
                    {
                        CodebreakerGameModifier.KeyboardSize--;
                    }
                },
                () =>
                {
                    KeyboardSizeVCU.Value.text = CodebreakerGameModifier.KeyboardSize.ToString();
                });

            // Password size stays within 4 to 9; a length outside the word dictionary's size range
            // makes Prepare generate a random password instead of a word.
            PasswordSizeVCU.SetUpIntValueChangeUI("PasswordSize", () =>
                {
                    if (CodebreakerGameModifier.PasswordSize < 9)
                    {
                        CodebreakerGameModifier.PasswordSize++;
                    }
                },
                () =>
                {
                    if (CodebreakerGameModifier.PasswordSize > 4)
                    {
                        CodebreakerGameModifier.PasswordSize--;
                    }
                },
                () =>
                {
                    PasswordSizeVCU.Value.text = CodebreakerGameModifier.PasswordSize.ToString();
                });

            // Attempts stay within 1 to 20.
            AttemptsVCU.SetUpIntValueChangeUI("Attempts", () =>
                {
                    if (CodebreakerGameModifier.RemainingAttempts < 20)
                    {
                        CodebreakerGameModifier.RemainingAttempts++;
                    }
                },
                () =>
                {
                    if (CodebreakerGameModifier.RemainingAttempts > 1)
                    {
                        CodebreakerGameModifier.RemainingAttempts--;
                    }
                },
                () =>
                {
                    AttemptsVCU.Value.text = CodebreakerGameModifier.RemainingAttempts.ToString();
                });

            // The timer moves in steps of 5 within 5 to 60, so from 30 six increases reach 60 and
            // further presses do nothing; the label uses format "0", so the float shows as a whole
            // number.
            TimeVCU.SetUpIntValueChangeUI("Time (s)", () =>
                {
                    if (CodebreakerGameModifier.Timer < 60)
                    {
                        CodebreakerGameModifier.Timer += 5;
                    }
                },
                () =>
                {
                    if (CodebreakerGameModifier.Timer > 5)
                    {
                        CodebreakerGameModifier.Timer -= 5;
                    }
                },
                () =>
                {
                    TimeVCU.Value.text = CodebreakerGameModifier.Timer.ToString("0");
                });

            // Tips stay within 0 to 5, and 0 gives a round with no tips.
            TipsVCU.SetUpIntValueChangeUI("Tips", () =>
                {
                    if (CodebreakerGameModifier.NumberOfTips < 5)
                    {
                        CodebreakerGameModifier.NumberOfTips++;
                    }
                },
                () =>
                {
                    if (CodebreakerGameModifier.NumberOfTips > 0)
                    {
                        CodebreakerGameModifier.NumberOfTips--;
                    }
                },
                () =>
                {
                    TipsVCU.Value.text = CodebreakerGameModifier.NumberOfTips.ToString();
                });

        }

        /// <summary>
        /// Base score for a round's ScoreBreakdown, rising from 30 to 400 with difficulty; any
        /// difficulty not listed falls back to the Beginner amount of 30.
        /// </summary>
        public static int GetCodeSizeBonus(MinigameDifficulty difficulty)
        {
            switch (difficulty)
            {
                case MinigameDifficulty.Beginner:
                    return 30;
                case MinigameDifficulty.Intermediate:
                    return 120;
                case MinigameDifficulty.Hard:
                    return 250;
                case MinigameDifficulty.Veteran:
                    return 400;
            }
            return 30;
        }

        /// <summary>
        /// The minigame's Prepare calls this before it reads any setting, so the preset decides the
        /// round. Each listed difficulty sets the same eight settings and leaves RandomizeKeyboard
        /// unchanged. An unlisted difficulty changes nothing, so the previous values stay.
        /// </summary>
        internal static void SetValuesToDifficulty(MinigameDifficulty difficulty)
        {
            // With debug values on, the panel's values are kept and only a warning is logged.
            if (UseDebugValues)
            {
                Debug.LogWarning("Codebreaker, using debug values");
                return;
            }
            switch (difficulty)
            {
                // Beginner is the only preset that uses digits instead of words, with a 4-sign
                // password on a 6-key keyboard.
                case MinigameDifficulty.Beginner:
                    CodebreakerGameModifier.UseNumbers = true;
                    CodebreakerGameModifier.UseWords = false;
                    CodebreakerGameModifier.UseSigns = false;
                    CodebreakerGameModifier.KeyboardSize = 6;
                    CodebreakerGameModifier.PasswordSize = 4;
                    CodebreakerGameModifier.RemainingAttempts = 10;
                    CodebreakerGameModifier.Timer = 30;
                    CodebreakerGameModifier.NumberOfTips = 1;
                    break;
                case MinigameDifficulty.Intermediate:
                    CodebreakerGameModifier.UseNumbers = false;
                    CodebreakerGameModifier.UseWords = true;
                    CodebreakerGameModifier.UseSigns = false;
                    CodebreakerGameModifier.KeyboardSize = 8;
                    CodebreakerGameModifier.PasswordSize = 5;
                    CodebreakerGameModifier.RemainingAttempts = 10;
                    CodebreakerGameModifier.Timer = 45;
                    CodebreakerGameModifier.NumberOfTips = 1;
                    break;
                case MinigameDifficulty.Hard:
                    CodebreakerGameModifier.UseNumbers = false;
                    CodebreakerGameModifier.UseWords = true;
                    CodebreakerGameModifier.UseSigns = false;
                    CodebreakerGameModifier.KeyboardSize = 8;
                    CodebreakerGameModifier.PasswordSize = 6;
                    CodebreakerGameModifier.RemainingAttempts = 10;
                    CodebreakerGameModifier.Timer = 60;
                    CodebreakerGameModifier.NumberOfTips = 1;
                    break;
                // Veteran differs from Hard by a 7-sign password and 8 attempts instead of 10.
                case MinigameDifficulty.Veteran:
                    CodebreakerGameModifier.UseNumbers = false;
                    CodebreakerGameModifier.UseWords = true;
                    CodebreakerGameModifier.UseSigns = false;
                    CodebreakerGameModifier.KeyboardSize = 8;
                    CodebreakerGameModifier.PasswordSize = 7;
                    CodebreakerGameModifier.RemainingAttempts = 8;
                    CodebreakerGameModifier.Timer = 60;
                    CodebreakerGameModifier.NumberOfTips = 1;
                    break;
                default:
                    break;
            }

        }
    }
}
