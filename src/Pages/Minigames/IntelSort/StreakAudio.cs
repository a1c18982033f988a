/*
 * Starts the fire sound when the sibling StreakManager's streak rises above zero and ends it when
 * the streak drops back to zero. The held SoundEffect handle blocks a second start while one is
 * playing, and it lets OnDestroy end a sound that is still running.
 */
using UnityEngine;
using Audio;
using UniRx;
using Pages;

namespace Pages.Minigames.IntelSort {
	public class StreakAudio : MonoBehaviour {

		public AudioFileDetails FireAudio;

		private SoundEffect _fireSoundEffect;

		void Start() {
			var streakManager = GetComponent<StreakManager>();
			// Repeated values with the same sign are absorbed by the null checks, so each streak
			// start or end acts only once.
			streakManager.Streak.Select(i => i > 0).Subscribe(hasStreak => {
				if (!hasStreak && _fireSoundEffect != null) {
					AudioMasterSystem.EndPlayAudio(_fireSoundEffect);
					_fireSoundEffect = null;
				}
				else if (hasStreak && _fireSoundEffect == null) {
					_fireSoundEffect = AudioMasterSystem.BeginPlayAudio(FireAudio);
				}
			}).AddTo(this);
		}
		void OnDestroy() {
			if (_fireSoundEffect != null) {
				AudioMasterSystem.EndPlayAudio(_fireSoundEffect);
				_fireSoundEffect = null;
			}
		}
    }

}
