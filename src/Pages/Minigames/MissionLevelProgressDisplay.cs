/*
 * Holds current and target experience values for a level progress bar and writes experience
 * numbers to their labels with group separators, e.g. 12500 as "12,500" under an English culture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames
{
	public class MissionLevelProgressDisplay : MonoBehaviour {
		[Header("References")]
		public Slider progressFill;
		public Image progressReward;
		public Text progressRewardLabel;
		public Text currentXPLabel;
		public Text targetXPLabel;

		public float progressAnimationDuration = 1f;
		public AnimationCurve progressAnimationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

		Coroutine progressAnimationRoutine;
		int currentXP;
		int targetXP;

		/// <summary>
		/// Only stores the value; the label is written separately by SetCurrentXPText.
		/// </summary>
		public void SetCurrentXP (int xp) {
			currentXP = xp;
		}

		void SetCurrentXPText (int xp) {
			currentXPLabel.text = string.Format("{0:n0}", xp);
		}

		void SetTargetXP (int xp) {
			targetXP = xp;
		}

		public void SetTargetXPText (int xp) {
			targetXPLabel.text = string.Format("{0:n0}", xp);
		}
	}
}
