/*
 * Drives a status label from streak and score events, and shakes it during a streak. A positive
 * streak sets the animator's Streak flag and shows the count. A streak of zero or less clears the
 * flag and stops the shake, but it leaves the last text. Bomb hits and wrong collections fire
 * their own triggers and overwrite the text, so the latest event's message shows.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Linq;

namespace Pages.Minigames.IntelSort.UI
{
	[RequireComponent(typeof(Animator))]
	public class StatusLabel : MonoBehaviour
	{
		private Animator _animator;

		public StreakManager StreakManager;
		public ScoreManager ScoreManager;
		public Text Text;

		public float ShakeChangeTime;
		public float ShakeSpeed;
		public float MinShakeDistance;
		public float MaxShakeDistance;

		public float StreakHideDuration;

		private bool _isStreak;
		private Vector2 _baseLocalPos;

		// Used for random shaking
		private float _lastShakeRandomizedTime;
		private Vector2 _lastShakeRandomizedPos;


		private void Start()
		{
			_animator = GetComponent<Animator>();

			StreakManager.Streak
				.Subscribe(streak =>
				{
					if (streak > 0)
					{
						_animator.SetBool("Streak", true);
						Text.text = string.Format("{0} STREAK!", streak);
						_isStreak = true;
					}
					else
					{
						_animator.SetBool("Streak", false);
						_isStreak = false;
					}
				}).AddTo (this);

			ScoreManager.ScoreChanges
				.Where(change => change.Type == ScoreChangeType.BombExplosion)
				.Subscribe(change =>
				{
					_animator.SetTrigger("BombExplosion");
					Text.text = string.Format("HIT {0}", change.Value);
				}).AddTo (this);

			ScoreManager.ScoreChanges
				.Where(change => change.Type == ScoreChangeType.CardWrongCollection)
				.Subscribe(change =>
				{
					_animator.SetTrigger("BadIntel");
					Text.text = "BAD INTEL";
				}).AddTo (this);

			_baseLocalPos = transform.localPosition;
		}

		private void Update()
		{
			// Every ShakeChangeTime seconds, each axis gets a new random offset between
			// MinShakeDistance and MaxShakeDistance, even when no streak is shown.
			if ((Time.time - _lastShakeRandomizedTime) > ShakeChangeTime)
			{
				_lastShakeRandomizedTime = Time.time;
				_lastShakeRandomizedPos = new Vector2
				{
					x = Random.Range(MinShakeDistance, MaxShakeDistance),
					y = Random.Range(MinShakeDistance, MaxShakeDistance)
				};
			}
			Vector2 destination = _baseLocalPos;
			if (_isStreak)
				destination += _lastShakeRandomizedPos;

			// Each frame covers ShakeSpeed × deltaTime of the remaining distance, and Lerp clamps
			// that fraction at 1. For example, 10 × 0.016 covers 16%. The Vector2 result sets z to
			// 0.
			transform.localPosition = Vector2.Lerp(transform.localPosition, destination, ShakeSpeed * Time.deltaTime);
		}
	}
}
