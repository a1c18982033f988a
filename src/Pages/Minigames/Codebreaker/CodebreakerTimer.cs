/*
 * Fills a timer image by a given amount and cross-fades two gradient images while that amount lies
 * between 0.127 and 0.413.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.Codebreaker
{
    public class CodebreakerTimer : MonoBehaviour
    {
        public Image Timer;
        public Image GradientWhite;
        public Image GradientPink;
        private float gradientStart = 0.127f;
        private float gradientStop = 0.413f;

        private void Awake()
        {
            Utilities.IsNotNull(Timer);
            Utilities.IsNotNull(GradientWhite);
            Utilities.IsNotNull(GradientPink);
        }
        public void BackgroundTimerVisualization(float fillValue)
        {
            // For example, fill 0.27 gives (0.27 − 0.127) / 0.286 = 0.5, so both gradients are
            // half filled; outside this band they keep their last amounts.
            if (fillValue >= gradientStart && fillValue <= gradientStop)
            {
                var delta = gradientStop - gradientStart;
                var offset = fillValue - gradientStart;
                var percentatge = offset / delta; 
                GradientPink.fillAmount = percentatge;
                GradientWhite.fillAmount = 1 - percentatge;
            }
            Timer.fillAmount = fillValue;
        }
    }
}
