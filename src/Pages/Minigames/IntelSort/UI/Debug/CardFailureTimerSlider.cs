/*
 * Debug slider for card fail time in milliseconds. It reads the regular card prefab's delay but
 * writes both the regular and bomb prefabs, so the two match after any edit.
 */
using UnityEngine;

namespace Pages.Minigames.IntelSort.UI.Debug
{
	public class CardFailureTimerSlider : DebugValueSlider
	{
        protected override string ValueTextFormat
        {
            get { return "Fail time {0}ms"; }
        }

        protected override float Value
        {
            get
            {                
                return Mathf.RoundToInt(CardsProvider.RegularCardPrefab.FailureDelay * 1000);
            }
            set
            {
                // The chained assignment gives both prefabs the same value: 1500 sets both delays
                // to 1.5 s.
                CardsProvider.BombCardPrefab.FailureDelay = CardsProvider.RegularCardPrefab.FailureDelay = (value / 1000f);
            }
        }
    }
}
