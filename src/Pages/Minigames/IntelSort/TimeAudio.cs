/*
 * Plays a countdown beep once fewer than three seconds remain, spacing beeps by at least
 * CountdownBeepDelay seconds of remaining time.
 */
using UnityEngine;
using Audio;

namespace Pages.Minigames.IntelSort {
	public class TimeAudio : MonoBehaviour {

		public AudioFileDetails CountdownBeepAudio;
		public float CountdownBeepDelay;

		private TimeManager _timeManager;

		/// <summary>
		/// Starting at MaxValue lets the first beep play as soon as time left drops below 3.
		/// </summary>
		private float _lastTimePlayed = float.MaxValue;

		void Start() {
			_timeManager = GetComponent<TimeManager>();
		}
		void Update() {
			float timeLeft = _timeManager.TimeLeft.Value;
			// With a delay of 1, beeps play near 2.99, then below 1.99, then below 0.99; once time
			// left sits at 0 the condition stays false.
			if(timeLeft < 3 && _lastTimePlayed > timeLeft + CountdownBeepDelay) {
				AudioMasterSystem.PlayAudioOnce(CountdownBeepAudio);
				_lastTimePlayed = timeLeft;
			}
		}
    }

}
