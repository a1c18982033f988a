/*
 * A card that must be defused while it is at the front of the queue, before a timer runs out. When
 * QueuePosition becomes 0, detonation is scheduled DetonateDelay seconds later, and Update counts
 * TimeToDetonate down for display. A defuse sets Success first, after which Card's SetResult
 * ignores the later detonation.
 */
namespace Pages.Minigames.IntelSort.Cards
{
    using UniRx;
    using UnityEngine;

    public class BombCard : Card
    {
        private BombCardVisual _BombCardVisual;
        /// <summary>
        /// Fetches the BombCardVisual on the same object on first use and caches it.
        /// </summary>
        public BombCardVisual m_BombCardVisual
        {
            get
            {
                if (_BombCardVisual == null)
                {
                    _BombCardVisual = GetComponent<BombCardVisual>();
                }
                return _BombCardVisual;
            }
        }

        private readonly ReactiveProperty<float> _timeToDetonate = new ReactiveProperty<float>();
        public IReadOnlyReactiveProperty<float> TimeToDetonate => _timeToDetonate;

        public IReadOnlyReactiveProperty<bool> CanDefuse => this.CanSetResult;

        [System.NonSerialized]
        public int ScorePenalty;

        [System.NonSerialized]
        public float DetonateDelay;

        protected override void Start()
        {
            base.Start();

            // ReactiveProperty emits its current value on subscribe, so a card already at position
            // 0 when Start runs is scheduled too.
            QueuePosition.Where(i => i == 0).Delay(System.TimeSpan.FromSeconds(DetonateDelay)).Subscribe(_ => Detonate()).AddTo(this);
        }

        void Update()
        {
            if (this.QueuePosition.Value == 0)
            {
                // Counts down while at the front, clamped at 0; at any other position the timer is
                // held full at DetonateDelay.
                this._timeToDetonate.Value = Mathf.Max(this._timeToDetonate.Value - Time.deltaTime, 0);
            }
            else
            {
                this._timeToDetonate.Value = this.DetonateDelay;
            }
        }

        public void Defuse()
        {
            // Succeeds only while Card allows a result: front of queue, active, and no result yet.
            if (CanDefuse.Value)
            {
                SetResult(CardResult.Success);
            }
        }

        public void Detonate()
        {
            SetResult(CardResult.Failure);
        }

        public void SetWillDiffuseIfReleased(bool willDefuse)
        {
            this.m_BombCardVisual.SwapToDiffusedVisual(willDefuse);
        }
    }
}
