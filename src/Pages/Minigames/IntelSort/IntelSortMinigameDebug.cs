/*
 * Debug page for tuning the minigame's difficulty values through sliders and toggles. Each public
 * Change method copies its slider's value into a matching static field and updates its label.
 * IntelSortMinigame.Prepare copies these statics into the chosen level when UseDebug is on.
 * LoadPreset fills every slider from a DifficultyLevel preset and calls the matching Change
 * method, so fields and labels follow the preset. Because the values are static, they outlive this
 * page and stay in effect for later rounds.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort
{
    public class IntelSortMinigameDebug : PageContent
    {
        public override string Title => "INTEL SORT DEBUG";

        /// <summary>
        /// Read by IntelSortMinigame.Prepare; it is set only by UseDebugSettings, so debug values
        /// apply only after the toggle is read.
        /// </summary>
        public static bool UseDebug = false;
        
        /// <summary>
        /// ChangePreset moves the index between 0 and 3, so at least four presets are needed.
        /// </summary>
        public DifficultyLevel[] DifficultyLevelPresets;
        public Text CurrentPresetText;
        public Toggle UseDebugToggle;
        
        private DifficultyLevel difficultyLevel;
        private int currentPresetIndex;

        [Space]
        public Toggle UseBombsToggle;
        public Slider BombChanceSlider;
        public Text BombChanceText;
        public Slider BombScorePenaltySlider;
        public Text BombScorePenaltyText;
        public Slider BombDetonateDelaySlider;
        public Text BombDetonateDelayText;

        [Space]
        public Slider RegularCardTypesSlider;
        public Text RegularCardTypesText;
        public Slider RegularCardAmountSlider;
        public Text RegularCardAmountText;
        public Slider NextSymbolAfterSlider;
        public Text NextSymbolAfterText;

        [Space] 
        public Slider StreakStartCapSlider;
        public Text StreakStartCapText;
        public Slider StreakTimerSlider;
        public Text StreakTimerText;
        
        [Space]
        public Slider PerfectScoreSlider;
        public Text PerfectScoreText;
        public Slider ScoreMultiplierSlider;
        public Text ScoreMultiplierText;

        [Space] 
        public Slider TimeLeftSlider;
        public Text TimeLeftText;
        
        #region DebugValues

        /// <summary>
        /// Static values copied by Prepare; only LoadPreset and the Change methods below write
        /// them.
        /// </summary>
        [Range(0,1)]
        public static float BombCardChance;

        public static int NextSymbolAfter;

        public static float BombDetonateDelay;
        public static int BombScorePenalty;

        public static int RegularCardTypesUsedAmount;
        public static int RegularCardsAmount;

        public static int StreakStartCap;
        public static float StreakTimer;

        public static int PerfectScoreBonus;
        public static int ScoreMultipler;

        public static float TimeLimit;
        public static bool UseBombs;

        #endregion
        
        /// <summary>
        /// Loading the first preset fills the statics and labels as soon as the page exists.
        /// </summary>
        private void Awake()
        {
            difficultyLevel = GetComponent<DifficultyLevel>();

            LoadPreset(DifficultyLevelPresets[0]);
        }

        /// <summary>
        /// Checks only the ends of the range, so steps of -1 or +1 are expected; for example, at
        /// index 2 a step of +1 loads preset 3. The preset loads before the index moves.
        /// </summary>
        public void ChangePreset(int indexChange)
        {
            if (currentPresetIndex == 0 && indexChange < 0)
                return;
            
            if (currentPresetIndex == 3 && indexChange > 0)
                return;
            
            LoadPreset(DifficultyLevelPresets[currentPresetIndex + indexChange]);
            currentPresetIndex += indexChange;
        }

        /// <summary>
        /// Calling each Change method directly updates its field and label even when the slider
        /// already held the preset's value.
        /// </summary>
        private void LoadPreset(DifficultyLevel preset)
        {
            CurrentPresetText.text = preset.gameObject.name;
            
            BombChanceSlider.value = preset.BombCardChance;
            ChangeBombSpawnChance();
            
            BombScorePenaltySlider.value = preset.BombScorePenalty;
            ChangeBombScore();
            
            BombDetonateDelaySlider.value = preset.BombDetonateDelay;
            ChangeBombDetonateDelay();
            
            RegularCardTypesSlider.value = preset.RegularCardTypesUsedAmount;
            ChangeRegularCardTypesValue();
            
            RegularCardAmountSlider.value = preset.RegularCardsAmount;
            ChangeRegularCardAmount();
            
            StreakStartCapSlider.value = preset.StreakStartCap;
            ChangeStreakCapValue();
            
            StreakTimerSlider.value = preset.StreakTimer;
            ChangeStreakTimerValue();
            
            PerfectScoreSlider.value = preset.PerfectScoreBonus;
            ChangePerfectScoreBonus();
            
            ScoreMultiplierSlider.value = preset.ScoreMultipler;
            ChangeScoreMultiplierValue();
            
            TimeLeftSlider.value = preset.TimeLimit;
            ChangeTimeLimitValue();

            NextSymbolAfterSlider.value = preset.NextSymbolAfter;
            ChangeNextSymbolAfterValue();

            // UseBombs is written directly as well, so it follows the preset even if the toggle's
            // state does not change.
            UseBombsToggle.isOn = preset.UseBombs;
            UseBombs = preset.UseBombs;
        }

        public void ChangeBombsEnabledBool(bool useBombs)
        {
            UseBombs = useBombs;
        }
        
        public void ChangeBombSpawnChance()
        {
            BombCardChance = BombChanceSlider.value;
            // "#.00" drops the leading zero: 0.25 shows as ".25" and 0 as ".00".
            BombChanceText.text = "Bomb Card Chance: " + BombChanceSlider.value.ToString("#.00");
        }
        
        public void ChangeBombScore()
        {
            // The int cast truncates, so a slider value of 12.7 becomes 12.
            BombScorePenalty = (int) BombScorePenaltySlider.value;
            BombScorePenaltyText.text = "Bomb Score Penalty: " + BombScorePenaltySlider.value;
        }
        
        public void ChangeBombDetonateDelay()
        {
            BombDetonateDelay = BombDetonateDelaySlider.value;
            BombDetonateDelayText.text = "Bomb Detonate Delay: " + BombDetonateDelaySlider.value;
        }
        
        public void ChangeRegularCardTypesValue()
        {
            RegularCardTypesUsedAmount = (int)RegularCardTypesSlider.value;
            RegularCardTypesText.text = "Regular Card Types: " + RegularCardTypesSlider.value;
        }

        public void ChangeRegularCardAmount()
        {
            RegularCardsAmount = (int) RegularCardAmountSlider.value;
            RegularCardAmountText.text = "Regular Card Amount: " + RegularCardAmountSlider.value;
        }

        public void ChangeNextSymbolAfterValue()
        {
            NextSymbolAfter = (int) NextSymbolAfterSlider.value;
            NextSymbolAfterText.text = "Next Symbol After: " + NextSymbolAfterSlider.value;
        }

        public void ChangeStreakCapValue()
        {
            StreakStartCap = (int) StreakStartCapSlider.value;
            StreakStartCapText.text = "Streak Start Cap: " + StreakStartCapSlider.value;
        }

        public void ChangeStreakTimerValue()
        {
            StreakTimer = StreakTimerSlider.value;
            // "#0.00" keeps the leading zero: 0.5 shows as "0.50".
            StreakTimerText.text = "Streak Timer: " + StreakTimerSlider.value.ToString("#0.00");
        }

        public void ChangePerfectScoreBonus()
        {
            PerfectScoreBonus = (int) PerfectScoreSlider.value;
            PerfectScoreText.text = "Perfect Score Bonus: " + PerfectScoreSlider.value;
        }

        public void ChangeScoreMultiplierValue()
        {
            ScoreMultipler = (int) ScoreMultiplierSlider.value;
            ScoreMultiplierText.text = "Score Multiplier: " + ScoreMultiplierSlider.value;
        }
        
        public void ChangeTimeLimitValue()
        {
            TimeLimit = TimeLeftSlider.value;
            TimeLeftText.text = "Time Limit: " + TimeLeftSlider.value;
        }

        /// <summary>
        /// The only place that sets UseDebug, from the toggle's current state.
        /// </summary>
        public void UseDebugSettings()
        {
            UseDebug = UseDebugToggle.isOn;
        }

        /// <summary>
        /// Navigation needs no work; the values stay in the static fields.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedFrom()
        {
        }
    }
}
