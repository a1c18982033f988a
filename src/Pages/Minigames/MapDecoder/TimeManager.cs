/*
 * Counts play time up each frame while PauseTime is false, and exposes the limit, the time left
 * and whether the limit has been passed as reactive values. PauseTime starts true, so the clock
 * stays still until a caller clears it. StartTimeLimit must be set before Start copies it.
 */
using System;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class TimeManager : MonoBehaviour
    {
        [NonSerialized]
        public float StartTimeLimit;
        [NonSerialized]
        public bool PauseTime = true;

        public IReadOnlyReactiveProperty<float> TimeLimit { get { return _timeLimit; } }
        public IReadOnlyReactiveProperty<float> CurrentTime { get { return _currentTime; } }
        public IReadOnlyReactiveProperty<float> TimeLeft { get; private set; }
        public IReadOnlyReactiveProperty<bool> HasEnded { get; private set; }

        private readonly ReactiveProperty<float> _timeLimit = new ReactiveProperty<float>(1f);
        private readonly ReactiveProperty<float> _currentTime = new ReactiveProperty<float>();

        private void Awake()
        {
            // Example: a limit of 60 and a current time of 61 gives 0, never a negative value.
            TimeLeft = _currentTime.CombineLatest(_timeLimit, (currentTime, timeLimit)=> Mathf.Max(0, timeLimit - currentTime))
                .ToReadOnlyReactiveProperty();

            // The comparison is strictly greater, so at exactly the limit the time left is 0 but
            // HasEnded is still false.
            HasEnded = _currentTime.CombineLatest(_timeLimit, (currentTime, timeLimit) => currentTime > timeLimit)
                .ToReadOnlyReactiveProperty();
        }

        private void Start()
        {
            _timeLimit.Value = StartTimeLimit;
        }

        private void Update()
        {
            if (!PauseTime)
            {
                _currentTime.Value += Time.deltaTime;
            }
        }
    }
}
