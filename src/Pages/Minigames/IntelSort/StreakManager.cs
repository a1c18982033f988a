/*
 * Counts consecutive successful regular cards and exposes the count as Streak, which reads 0 until
 * it reaches StreakStartCap. A failed regular card resets the count. If no card finishes for
 * StreakTimer seconds, the throttled subscription resets it as well. Finishing any other kind of
 * card re-emits the current count, which restarts that timer without changing the count.
 * StreakTimer and CardsQueue must be set before Start.
 */
using System;
using UniRx;
using UnityEngine;
using Pages.Minigames.IntelSort.Cards;

namespace Pages.Minigames.IntelSort {
	public class StreakManager : MonoBehaviour {

		[System.NonSerialized] public float StreakTimer;
		[System.NonSerialized] public CardsQueue CardsQueue;
		[System.NonSerialized] public int StreakStartCap;

		private readonly ReactiveProperty<int> _streakCounter = new ReactiveProperty<int>(0);

		public IReadOnlyReactiveProperty<int> Streak { get; private set; }

		void Awake() {
			// With a cap of 3, counts 1 and 2 read as 0, and 3 reads as 3.
			Streak = _streakCounter.Select(s => s >= StreakStartCap ? s : 0).ToReadOnlyReactiveProperty();
		}

		void Start() {
            // Throttle emits only after StreakTimer seconds pass with no new value, and that
            // emission zeroes the counter.
            _streakCounter.Throttle(TimeSpan.FromSeconds(StreakTimer)).Subscribe(_ => _streakCounter.Value = 0).AddTo(this);

			CardsQueue.Cards.ObserveAdd().Subscribe(e =>	{
				e.Value.IsFinished.Where(isFinished => isFinished).Subscribe(_ => {
					if (e.Value is RegularCard) {
						switch (e.Value.Result.Value) {
							case CardResult.Success:
								_streakCounter.Value++;
								break;
							case CardResult.Failure:
								_streakCounter.Value = 0;
								break;
						}
					}
					else {
						// Forcing a notification with an unchanged value restarts the throttle
						// timer; a plain assignment of an equal value would not notify.
						_streakCounter.SetValueAndForceNotify(_streakCounter.Value);
					}
				}).AddTo(e.Value);
			}).AddTo(this);
		}

	}

}
