/*
 * Debug slider for card pickup speed: it reads the value from the first card animator and writes
 * each new value to every animator.
 */
using System.Linq;
using UnityEngine;

namespace Pages.Minigames.IntelSort.UI.Debug
{
	public class CardDragSpeedSlider : DebugValueSlider
	{
        protected override string ValueTextFormat
        {
            get { return "Pickup speed {0}"; }
        }

        protected override float Value
        {
            // First() throws if CardAnimators is empty.
            get { return CardAnimators.First().DragAnimationSpeed; }
            set
            {
                foreach (var cardAnimator in CardAnimators)
                {
                    cardAnimator.DragAnimationSpeed = value;
                }
            }
        }
    }
}
