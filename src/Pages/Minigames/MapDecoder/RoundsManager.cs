/*
 * Creates Round instances from a prefab one after another and keeps the latest in CurrentRound.
 * Awake follows the state of whichever round is current. NextRoundDelay after that round reaches
 * Success or Failure, the next one is spawned, unless the round that ended was the last.
 * SpawnNewRound must be called from outside to create the first round, and each later call hides
 * the previous round after DestroyDelay. IsLastRoundFinished turns true once the last round has
 * ended.
 */
using System;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class RoundsManager : MonoBehaviour
    {
        [NonSerialized]
        public DifficultyLevel DifficultyLevel;

        public float DestroyDelay;
        public float NextRoundDelay;
        public Round RoundPrefab;

        public IReadOnlyReactiveProperty<Round> CurrentRound { get { return _currentRound; } }
        public IReadOnlyReactiveProperty<bool> IsLastRoundFinished { get; private set; }

        private readonly ReactiveProperty<Round> _currentRound = new ReactiveProperty<Round>();

        private int _nextRoundNumber = 0;

        private void Awake()
        {
            // Switch drops the old round's stream whenever a new round is set, so only the current
            // round's state changes reach the handlers below.
            var currentRoundStateObs = _currentRound
                .Where(r => r != null)
                .Select(r => r.State)
                .Switch();

            {
                currentRoundStateObs
                    .Where(state => state == RoundState.Success)
                    .Delay(TimeSpan.FromSeconds(NextRoundDelay))
                    .Subscribe(_ =>
                    {
                        // Round numbers start at 0, so RoundsAmount 3 plays rounds 0 to 2.
                        if (_currentRound.Value != null && _currentRound.Value.Number + 1 >= DifficultyLevel.RoundsAmount)
                        {
                            // Finished all the rounds, don't go to another one.
                            return;
                        }

                        _nextRoundNumber++;
                        SpawnNewRound();
                    })
                    .AddTo(this);

                // Failure advances exactly like Success, so a failed round is not repeated.
                currentRoundStateObs
                    .Where(state => state == RoundState.Failure)
                    .Delay(TimeSpan.FromSeconds(NextRoundDelay))
                    .Subscribe(_ =>
                    {
                        if (_currentRound.Value != null && _currentRound.Value.Number + 1 >= DifficultyLevel.RoundsAmount)
                        {
                            // Finished all the rounds, don't go to another one.
                            return;
                        }

                        _nextRoundNumber++;
                        SpawnNewRound();
                    })
                    .AddTo(this);

            }

            // Becomes true NextRoundDelay after the last round ends, when another round would
            // otherwise be spawned.
            IsLastRoundFinished = currentRoundStateObs
                .Where(state => state == RoundState.Success || state == RoundState.Failure)
                .Select(currentRoundState => _currentRound.Value.Number + 1 >= DifficultyLevel.RoundsAmount)
                .Delay(TimeSpan.FromSeconds(NextRoundDelay))
                .ToReadOnlyReactiveProperty(false);
        }

        internal void SpawnNewRound()
        {
            Round previousRound = _currentRound.Value;
            Round newRound = Instantiate(RoundPrefab);

            newRound.DifficultyLevel = DifficultyLevel;
            // These fields are set right after Instantiate, before the round's Start runs on a
            // later frame, which is where the round reads them.
            newRound.IsFirstEverRound = previousRound == null;
            newRound.Number = _nextRoundNumber;
            newRound.transform.SetParent(transform, false);

            if (previousRound != null)
            {
                // The old round is deactivated, not destroyed, after DestroyDelay; until then both
                // rounds stay active.
                Observable.Timer(TimeSpan.FromSeconds(DestroyDelay))
                    .Subscribe(_ => previousRound.gameObject.SetActive(false))
                    .AddTo(this);
            }

            _currentRound.Value = newRound;
        }
    }
}
