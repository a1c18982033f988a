/*
 * Base for debug sliders that edit one IntelSort setting and label it. A subclass supplies the
 * format string and a Value that reads and writes the setting. Start loads Value into the Slider,
 * and each move writes Value back and redraws the text. DifficultyLevel, CardsProvider and
 * StreakManager are fetched from the IntelSortMinigame object on first use and cached, so that
 * field must be set and that object must carry those components.
 */
using Pages.Minigames.IntelSort.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.UI.Debug
{
	[RequireComponent(typeof(Slider))]
	public abstract class DebugValueSlider : MonoBehaviour
	{
		public IntelSortMinigame IntelSortMinigame;
		public Text Text;
		private Slider _slider;

		private CardAnimator[] _cardAnimators;
		public System.Collections.Generic.IEnumerable<CardAnimator> CardAnimators
		{
			get
			{
				return _cardAnimators ??
				       (_cardAnimators = new[]
				       {
					       CardsProvider.BombCardPrefab.GetComponent<CardAnimator>(),
					       CardsProvider.RegularCardPrefab.GetComponent<CardAnimator>()
				       });
			}
		}

		private DifficultyLevel _difficultyLevel;
		public DifficultyLevel DifficultyLevel
		{
			get
			{
				if (_difficultyLevel == null)
				{
					_difficultyLevel = IntelSortMinigame.GetComponent<DifficultyLevel>();
				}
				return _difficultyLevel;
			}
		}

		private CardsProvider _cardsProvider;
		public CardsProvider CardsProvider
		{
			get
			{
				if (_cardsProvider == null)
				{
					_cardsProvider = IntelSortMinigame.GetComponent<CardsProvider>();
				}
				return _cardsProvider;
			}
		}

		private StreakManager _streakManager;
		public StreakManager StreakManager
		{
			get
			{
				if (_streakManager == null)
				{
					_streakManager = IntelSortMinigame.GetComponent<StreakManager>();
				}
				return _streakManager;
			}
		}


		protected abstract string ValueTextFormat { get; }
		protected abstract float Value { get; set; }

		private void Start()
		{
			_slider = GetComponent<Slider>();
			// The slider is set before the listener is added, so this first assignment does not
			// write back to Value.
			_slider.value = Value;
			_slider.onValueChanged.AddListener(value =>
			{
				Value = value;
				UpdateText();
			});
			UpdateText();
		}

		private void UpdateText()
		{
			Text.text = string.Format(ValueTextFormat, Value);
		}
	}
}
