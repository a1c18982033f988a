/*
 * Draws a debug panel with immediate-mode GUI. There is one button for each GameState, each
 * calling SetState on the sibling IntelSortEffects. A fourth button flips a local flag and passes
 * it to SetTimeLow. That flag is the panel's only record of the time-low state, so changes made
 * elsewhere are not reflected in it.
 */
using UnityEngine;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(IntelSortEffects))]
	public class IntelSortEffectsTest : MonoBehaviour
    {
        private IntelSortEffects _IntelSortEffects;
        /// <summary>
        /// Fetches the required sibling component on first use and caches it for later calls.
        /// </summary>
        public IntelSortEffects m_IntelSortEffects
        {
            get
            {
                if (_IntelSortEffects == null)
                {
                    _IntelSortEffects = GetComponent<IntelSortEffects>();
                }

                return _IntelSortEffects;
            }
        }

        /// <summary>
        /// Starts false, so the first toggle press turns the flash on.
        /// </summary>
        private bool isTimeLow;

        private void OnGUI()
        {
            if (GUILayout.Button("Default"))
            {
                m_IntelSortEffects.SetState(IntelSortEffects.GameState.Default);
            }

            if (GUILayout.Button("Streak"))
            {
                m_IntelSortEffects.SetState(IntelSortEffects.GameState.Streak);
            }

            if (GUILayout.Button("Damaged"))
            {
                m_IntelSortEffects.SetState(IntelSortEffects.GameState.Damaged);
            }

            if (GUILayout.Button("Toggle Time low"))
            {
                isTimeLow = !isTimeLow;
                m_IntelSortEffects.SetTimeLow(isTimeLow);
            }
        }
	}
}
