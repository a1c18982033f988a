/*
 * Base for debug sliders that bind a UI Slider to a float property of the subclass. Start copies
 * the current Value into the slider before adding the listener, so that first assignment is not
 * written back. Each later slider move sets Value and refreshes the label from Value as read back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder.UI.Debug
{
    [RequireComponent(typeof(Slider))]
    public abstract class DebugValueSlider : MonoBehaviour
    {
        public MapDecoderMinigame MapDecoderMinigame;
        public Text Text;
        protected Slider Slider { get; private set; }
        protected abstract string ValueTextFormat { get; }

        protected abstract float Value { get; set; }

        protected virtual void Start()
        {
            Slider = GetComponent<Slider>();

            Slider.value = Value;

            Slider.onValueChanged.AddListener(value =>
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
