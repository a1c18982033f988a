/*
 * Debug slider for the streak timer, shown in milliseconds while StreakManager keeps seconds: 0.75
 * reads as 750, and 1200 writes 1.2.
 */
using UnityEngine;

namespace Pages.Minigames.IntelSort.UI.Debug
{
	public class StreakTimerSlider : DebugValueSlider
	{
		protected override string ValueTextFormat
		{
			get
			{
				return "Streak timer {0}ms";
			}
		}

		protected override float Value
		{
			get
			{
				return Mathf.RoundToInt(StreakManager.StreakTimer * 1000);
			}
			set
			{
				StreakManager.StreakTimer = value / 1000;
			}
		}
	}
}
