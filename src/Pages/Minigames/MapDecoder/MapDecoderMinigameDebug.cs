/*
 * Debug settings page for the map decoder minigame: sliders pick the map shape, difficulty
 * multiplier, deadly tile count, rounds, lives and time limit, and each change is written into
 * public static fields with a matching label. Presets from DifficultyPresets fill every slider at
 * once through LoadPreset, which calls each Change method in turn. Awake must run before any
 * Change method, because ChangeMapShape writes into the array that Awake allocates. UseDebug is
 * read from the toggle only when the page is navigated away from.
 */
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder
{
    public class MapDecoderMinigameDebug : PageContent
    {
        public DifficultyLevel[] DifficultyPresets;
        public DifficultyLevelMapShapes[] MapShapes;

        /// <summary>
        /// Static, so these values belong to the class rather than to one page instance; a
        /// one-element array holds the chosen shape.
        /// </summary>
        public static DifficultyLevelMapShapes[] MapShape;
        public static int DifficultyMultipler;
        public static int BombsAmount;
        public static int RoundsAmount;
        public static int LifeAmount;
        public static int TimeLimit;

        public static bool UseDebug = false;

        public int currentPresetIndex;
        public Text CurrentPresetText;
        public Toggle UseDebugToggle;

        public Slider MapShapesSlider;
        public Text MapShapesText;

        public Slider DifficultyMultiplierSlider;
        public Text DifficultyMultiplierText;

        public Slider BombsAmountSlider;
        public Text BombsAmountText;

        public Slider RoundsAmountSlider;
        public Text RoundsAmountText;

        public Slider LifeAmountSlider;
        public Text LifeAmountText;

        public Slider TimeLimitSlider;
        public Text TimeLimitText;

        public void Awake()
        {
            MapShape = new DifficultyLevelMapShapes[1];
            // The first preset is loaded to match currentPresetIndex, which starts at 0 unless set
            // in the inspector.
            LoadPreset(DifficultyPresets[0]);
        }

        public void ChangePreset(int indexChange)
        {
            // Steps below index 0 or above index 3 are ignored; the preset is loaded before the
            // index is updated, so an out-of-range index throws before currentPresetIndex changes.
            if (currentPresetIndex == 0 && indexChange < 0)
            {
                return;
            }
            if (currentPresetIndex == 3 && indexChange > 0)
            {
                return;
            }
            LoadPreset(DifficultyPresets[currentPresetIndex + indexChange]);
            currentPresetIndex += indexChange;
        }

        public void LoadPreset(DifficultyLevel difficultyLevel)
        {
            CurrentPresetText.text = difficultyLevel.name;

            // Uses the preset's shape count minus one as an index into this component's own
            // MapShapes array, so a preset with 3 shapes selects MapShapes[2].
            MapShapesSlider.value = difficultyLevel.MapShapes.Length - 1;
            // Called explicitly so the static field and label update even if the slider already
            // held this value.
            ChangeMapShape();

            DifficultyMultiplierSlider.value = difficultyLevel.DifficultyMultipler;
            ChangeDifficultyMultiplier();

            BombsAmountSlider.value = difficultyLevel.BombsAmount;
            ChangeBombsAmount();

            RoundsAmountSlider.value = difficultyLevel.RoundsAmount;
            ChangeRoundsAmount();

            // Lives are set to 3 for every preset rather than read from the preset.
            LifeAmountSlider.value = 3;
            ChangeLifeAmount();

            TimeLimitSlider.value = difficultyLevel.TimeLimit;
            ChangeTimeLimit();
        }

        public void ChangeMapShape()
        {
            // The float slider value is truncated to an index into MapShapes, so the slider's
            // range must stay within that array.
            MapShape[0] = MapShapes[(int)MapShapesSlider.value];
            MapShapesText.text = "Map Shape: " + MapShape[0].name;
        }

        public void ChangeBombsAmount()
        {
            BombsAmount = (int)BombsAmountSlider.value;
            BombsAmountText.text = "Deadly Tiles Amount: " + BombsAmount.ToString();
        }

        public void ChangeRoundsAmount()
        {
            RoundsAmount = (int)RoundsAmountSlider.value;
            RoundsAmountText.text = "Rounds Amount: " + RoundsAmount.ToString();
        }

        public void ChangeLifeAmount()
        {
            LifeAmount = (int)LifeAmountSlider.value;
            LifeAmountText.text = "Life Amount: " + LifeAmount.ToString();
        }

        public void ChangeTimeLimit()
        {
            TimeLimit = (int)TimeLimitSlider.value;
            TimeLimitText.text = "Time Limit: " + TimeLimit.ToString();
        }

        public void ChangeDifficultyMultiplier()
        {
            DifficultyMultipler = (int)DifficultyMultiplierSlider.value;
            DifficultyMultiplierText.text = "Difficulty Multiplier: " + DifficultyMultipler.ToString();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        public override void OnNavigatedFrom()
        {
            // The toggle is copied only here, so changes to it take effect when leaving the page.
            UseDebug = UseDebugToggle.isOn;
        }
    }
}
