/*
 * Reveals a mission in two stages. The details group shows the number and title and plays its own
 * reveal animation, and only after that finishes does the content group fade in from transparent.
 * A single coroutine handle keeps one reveal running at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Pages.Minigames
{
	public class MissionDisplay : MonoBehaviour {
		public CanvasGroup missionDetailsCanvasGroup;
		public MissionDetailsDisplay missionDetailsDisplay;
		public CanvasGroup missionContentCanvasGroup;
		public Image currentLevelEmblem;
		public Image nextLevelEmblem;
		public MissionLevelProgressDisplay progressDisplay;
		[Header("Mission progress")]
		public MissionProgressDisplay missionProgressDisplay;

		[Header("Settings")]
		public float missionContentRevealDuration = 1.1f;

		Coroutine revealMissionRoutine;

		/// <summary>
		/// Calls made while a reveal is running are dropped, not queued.
		/// </summary>
		public void RevealNewMission (string missionNumberText, string missionTitle) {
			if (revealMissionRoutine == null) {
				revealMissionRoutine = StartCoroutine(RevealNewMissionRoutine(missionNumberText, missionTitle));
			}
		}

		IEnumerator RevealNewMissionRoutine (string missionNumberText, string missionTitle) {
			missionContentCanvasGroup.alpha = 0f;
			missionDetailsCanvasGroup.alpha = 1f;

			missionDetailsDisplay.SetMission(missionNumberText, missionTitle);
			yield return StartCoroutine(missionDetailsDisplay.AnimateMissionReveal());

			float t = 0f;
			while (t < 1f) {
				// Dividing by the duration makes t reach 1 after that many seconds, e.g. 1.1 s;
				// Clamp01 keeps the last frame from pushing alpha past 1.
				t += Time.deltaTime / missionContentRevealDuration;
				missionContentCanvasGroup.alpha = Mathf.Clamp01(t);
				yield return null;
			}

			revealMissionRoutine = null;
		}
	}
}
