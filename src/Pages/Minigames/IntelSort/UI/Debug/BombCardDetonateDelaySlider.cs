/*
 * Debug slider for the bomb card prefab's DetonateDelay, shown in milliseconds. The getter
 * converts seconds to rounded whole milliseconds, and the setter divides back to seconds, so 0.25
 * s shows as 250.
 */
using UnityEngine;

namespace Pages.Minigames.IntelSort.UI.Debug
{
	public class BombCardDetonateDelaySlider : DebugValueSlider
	{
        protected override string ValueTextFormat
        {
            get { return "Bomb Card Detonate Delay {0}ms"; }
        }

        protected override float Value
        {
            get
            {
                return Mathf.RoundToInt(CardsProvider.BombCardPrefab.DetonateDelay * 1000);
            }
            set
            {
                CardsProvider.BombCardPrefab.DetonateDelay = (value / 1000f);
            }
        }
	}
}
