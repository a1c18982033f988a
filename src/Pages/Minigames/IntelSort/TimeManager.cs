/*
 * Counts elapsed play time while PauseTime is false and compares it against a limit set from
 * StartTimeLimit in Start. TimeLeft and HasEnded are derived from both values and update whenever
 * either one changes. PauseTime starts true, so the clock does not run until something clears it.
 */
using System;
using UniRx;
using DG.Tweening;
using UnityEngine;
using TMPro;
using Pages.Minigames.IntelSort.Cards;

namespace Pages.Minigames.IntelSort {
	public class TimeManager : MonoBehaviour {

		[System.NonSerialized] public CardsQueue CardsQueue;
		[System.NonSerialized] public float StartTimeLimit;

		/// <summary>
		/// Holds 1 until Start copies StartTimeLimit in.
		/// </summary>
		private readonly ReactiveProperty<float> _timeLimit = new ReactiveProperty<float>(1f);
		private readonly ReactiveProperty<float> _currentTime = new ReactiveProperty<float>();

		[System.NonSerialized] public bool PauseTime = true;

		public IReadOnlyReactiveProperty<float> TimeLimit { get { return _timeLimit; } }

		public IReadOnlyReactiveProperty<float> CurrentTime { get { return _currentTime; } }

		public IReadOnlyReactiveProperty<float> TimeLeft { get; private set; }

		public IReadOnlyReactiveProperty<bool> HasEnded { get; private set; }
		
		void Awake() {
			// Clamped at 0: a limit of 60 with 61.5 elapsed gives 0.
			TimeLeft = _currentTime.CombineLatest(_timeLimit, (currentTime, timeLimit) => Mathf.Max(0, timeLimit - currentTime)).ToReadOnlyReactiveProperty();
			// The comparison is strict, so the game ends only once elapsed time passes the limit,
			// not when it equals it.
			HasEnded = _currentTime.CombineLatest(_timeLimit, (currentTime, timeLimit) => currentTime > timeLimit).ToReadOnlyReactiveProperty();
		}

		void Start() {
			_timeLimit.Value = StartTimeLimit;
		}

		void Update() {
			if (!PauseTime) {
				_currentTime.Value += Time.deltaTime;
			}
		}
	}
}
