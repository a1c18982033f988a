/*
 * Debug slider for how many regular card types are used; the float is rounded on write, so 3.6
 * stores 4.
 */
using UnityEngine;

namespace Pages.Minigames.IntelSort.UI.Debug
{
	public class RegularCardTypesUsedAmountSlider : DebugValueSlider
	{
		protected override string ValueTextFormat
		{
			get
			{
				return "Symbols amount {0}";
			}
		}

		protected override float Value
		{
			get
			{
				return DifficultyLevel.RegularCardTypesUsedAmount;
			}
			set
			{
				DifficultyLevel.RegularCardTypesUsedAmount = Mathf.RoundToInt(value);
			}
		}
	}
}
