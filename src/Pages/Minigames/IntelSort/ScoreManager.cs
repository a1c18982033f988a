/*
 * Keeps the minigame score by watching each card added to CardsQueue and reacting to its Result. A
 * regular card's success adds 6 while a streak is active and 3 otherwise, a failure reports a
 * change of 0, and a bomb card's failure subtracts its ScorePenalty. ApplyScoreChange splits
 * streak points between two sub-totals, publishes their sum in Score and emits each change on
 * ScoreChanges. CardsQueue and StreakManager must be assigned before Start runs.
 */
using UniRx;
using UnityEngine;
using Pages.Minigames.IntelSort.Cards;

namespace Pages.Minigames.IntelSort {
	public class ScoreManager : MonoBehaviour {

		[System.NonSerialized] public CardsQueue CardsQueue;
		[System.NonSerialized] public StreakManager StreakManager;
		[System.NonSerialized] public MinigameDifficulty MinigameDifficulty;

		[System.NonSerialized] public int CardSortedScore = 0;
		[System.NonSerialized] public int CardStreakScore = 0;

		private readonly ReactiveProperty<int> _score = new ReactiveProperty<int>();

		private readonly Subject<ScoreChange> _scoreChanges = new Subject<ScoreChange>();

		public IReadOnlyReactiveProperty<int> Score { get { return _score; } }

		public System.IObservable<ScoreChange> ScoreChanges { get { return _scoreChanges; } }

		private void Start() {
			// Only cards added after Start are observed; cards already in the queue at that point
			// are not seen.
			CardsQueue.Cards.ObserveAdd().Where(e => e.Value is RegularCard).Subscribe(e => {
				// AddTo(e.Value) ties the inner subscription to the card, so it ends when that
				// card object is destroyed.
				e.Value.Result.Subscribe(result => {
					if (result == CardResult.Success) {
						// The streak is read when the result arrives; StreakManager reports 0
						// until its start cap is reached.
						if (StreakManager.Streak.Value > 0) {
							ApplyScoreChange(new ScoreChange { Type = ScoreChangeType.CardStreakCollected, Value = 6 });
						}
						else {
							ApplyScoreChange(new ScoreChange { Type = ScoreChangeType.CardCollected, Value = 3 });
						}
					}
					else if (result == CardResult.Failure) {
						ApplyScoreChange(new ScoreChange { Type = ScoreChangeType.CardWrongCollection, Value = 0 });
					}
				}).AddTo(e.Value);
			}).AddTo(this);

			CardsQueue.Cards.ObserveAdd().Where(e => e.Value is BombCard).Subscribe(e => {
				e.Value.Result.Subscribe(result => {
					if (result == CardResult.Failure) {
						var bombCard = (BombCard)e.Value;
						ApplyScoreChange(new ScoreChange { Type = ScoreChangeType.BombExplosion, Value = -bombCard.ScorePenalty });
					}
				}).AddTo(e.Value);
			}).AddTo(this);
		}

		private void ApplyScoreChange(ScoreChange scoreChange) {
			// Plain collections and bomb penalties both go to CardSortedScore, clamped at 0: with
			// 2 points and a penalty of 5 it becomes 0, not −3.
			if (scoreChange.Type == ScoreChangeType.CardCollected || scoreChange.Type == ScoreChangeType.BombExplosion) {
				CardSortedScore = Mathf.Max(0, CardSortedScore + scoreChange.Value);
			}

			if(scoreChange.Type == ScoreChangeType.CardStreakCollected) {
				// Streak points are halved into each sub-score, so 6 gives 3 and 3; integer
				// division would drop the odd point of an odd value.
				CardSortedScore = Mathf.Max(0, CardSortedScore + (scoreChange.Value / 2));
				CardStreakScore = Mathf.Max(0, CardStreakScore + (scoreChange.Value / 2));
			}

			// CardWrongCollection changes neither sub-score. The total then stays equal, so Score
			// subscribers may not be notified, but ScoreChanges still emits the change.
			_score.Value = Mathf.Max(0, CardSortedScore + CardStreakScore);
			_scoreChanges.OnNext(scoreChange);
		}

	}

}
