/*
 * Draws mission progress as a pair of complementary fill bars plus level labels. A stage index
 * maps to a fixed progress fraction, the bars split at that fraction, and each label turns the
 * complete color once progress passes its own threshold. SetStage jumps there at once, while
 * AnimateProgress eases between two stages over a set duration, one animation at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Pages.Minigames {
	public class MissionProgressDisplay : MonoBehaviour {
		[Header("References")]
		public Image missionProgressCompleteBar;
		public Image missionProgressIncompleteBar;
		public Text[] missionProgressLevelLabels;
		Coroutine progressAnimationRoutine;

		[Header("Settings")]
		public Color completeColor = MisalorColors.DarkTan;
		public Color incompleteColor = new Color(1f, 1f, 1f, 0.2f);
		/// <summary>
		/// Six entries, so valid stages are 0 to 5; any other stage throws.
		/// </summary>
		public float[] stageProgressSteps = new float[] {0f, 0.15f, 0.341f, 0.542f, 0.719f, 1f};
		/// <summary>
		/// One threshold per label; having more labels than entries makes UpdateLabelColors throw.
		/// </summary>
		public float[] labelProgressSteps = new float[] {0f, 0.12f, 0.304f, 0.505f, 0.694f};
		public float progressAnimationDuration = 1f;
		public AnimationCurve progressAnimationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

		void SetProgress (float progress01) {
			missionProgressCompleteBar.fillAmount = progress01;
			missionProgressIncompleteBar.fillAmount = 1f - progress01;
		}

		void UpdateLabelColors (float currentProgress) {
			for (int l = 0; l < missionProgressLevelLabels.Length; l++) {
				float labelProgress = GetProgressWithLabelIndex(l);
				// The comparison is strictly greater. At stage 2 (0.341) the labels at 0, 0.12 and
				// 0.304 are complete, while at stage 0 even the first label stays incomplete.
				missionProgressLevelLabels[l].color = currentProgress > labelProgress ? completeColor : incompleteColor;
			}
		}

		float GetProgressWithLabelIndex (int labelIndex) {
			if (labelIndex >= 0 && labelIndex < labelProgressSteps.Length) {
				return labelProgressSteps[labelIndex];
			} else {
				throw new System.NotSupportedException(string.Format("GetProgressWithLabelIndex({0}) is not supported", labelIndex));
			}
		}

		float GetProgressWithStage (int stage) {
			if (stage >= 0 && stage < stageProgressSteps.Length) {
				return stageProgressSteps[stage];
			} else {
				throw new System.NotSupportedException(string.Format("GetProgressWithStage({0}) is not supported", stage));
			}
		}

		/// <summary>
		/// While an animation runs, further calls are ignored and return the running coroutine, so
		/// callers can still yield on it.
		/// </summary>
		public Coroutine AnimateProgress (int initialStage, int targetStage) {
			if (progressAnimationRoutine == null) {
				progressAnimationRoutine = StartCoroutine(AnimateProgressRoutine(initialStage, targetStage));
			}
			return progressAnimationRoutine;
		}

		public void SetStage (int stage) {
			float stageProgress = GetProgressWithStage(stage);
			SetProgress(stageProgress);
			UpdateLabelColors(stageProgress);
		}


		IEnumerator AnimateProgressRoutine (int initialStage, int targetStage) {
			float initialProgress = GetProgressWithStage(initialStage);
			float targetProgress = GetProgressWithStage(targetStage);
			
			float t = 0f;

			while (t < 1f) {
				t += Time.deltaTime / progressAnimationDuration;
				float newProgress = Mathf.Lerp(initialProgress, targetProgress, progressAnimationCurve.Evaluate(Mathf.Clamp01(t)));
				SetProgress(newProgress);
				UpdateLabelColors(newProgress);
				yield return null;
			}

			progressAnimationRoutine = null;
		}
	}
}
