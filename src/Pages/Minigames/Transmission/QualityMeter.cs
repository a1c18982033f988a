/*
 * Shows signal quality as a fill and a dial arrow, plus a fixed fill for the bonus band that is
 * set once per game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Pages.Minigames.Transmission
{
    public class QualityMeter : MonoBehaviour
    {
        public Image SignalMarker;
        public Image BonusPointsQuality;
        public RectTransform Arrow;
        
        public void Prepare(float bonusPointsQuality)
        {
            SignalMarker.fillAmount = 0;
            BonusPointsQuality.fillAmount = bonusPointsQuality;
            Arrow.rotation = Quaternion.Euler(0, 0, 0);
        }

        public void SetSingalQuality(float value)
        {
            SignalMarker.fillAmount = value;
            // Quality 0 leaves the arrow upright, and 1 turns it 180 degrees clockwise.
            Arrow.rotation = Quaternion.Euler(0, 0, -value * 180);
        }

    }
}
