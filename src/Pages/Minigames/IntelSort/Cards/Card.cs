/*
 * Base card for the IntelSort queue, holding reactive state that animator, audio and subclasses
 * observe. A result can be set only while the card is at queue position 0, active and still
 * without a result. After a result, the card waits SuccessDelay or FailureDelay, marks itself
 * finished, then destroys its GameObject after DestroyDelay more. Queue position, activity, drag
 * state and drag position are public for other code to set.
 */
namespace Pages.Minigames.IntelSort.Cards
{
    using UniRx;
    using UnityEngine;

    public class Card : MonoBehaviour
    {
        // Serialized
        // =========================
        public float SuccessDelay;

        public float FailureDelay;

        public float DestroyDelay;

        // Reactive Properties
        // =========================
        public readonly ReactiveProperty<int> QueuePosition = new ReactiveProperty<int>();
        public readonly ReactiveProperty<bool> IsActive = new ReactiveProperty<bool>();
        public readonly ReactiveProperty<bool> IsDragged = new ReactiveProperty<bool>();
        public readonly ReactiveProperty<Vector2> DragPosition = new ReactiveProperty<Vector2>();
        

        // Private Reactive Properties
        // =========================
        readonly ReactiveProperty<CardResult> _result = new ReactiveProperty<CardResult>(CardResult.None);
        readonly ReactiveProperty<bool> _isFinished = new ReactiveProperty<bool>(false);


        // Properties
        // =========================
        protected IReadOnlyReactiveProperty<bool> CanSetResult { get; private set; }

        public IReadOnlyReactiveProperty<CardResult> Result => _result;
        public IReadOnlyReactiveProperty<bool> IsFinished => _isFinished;


        // Methods
        // =========================

        protected virtual void Awake()
        {       
            // CanSetResult is built in Awake so it exists before any Start subscription or
            // SetResult reads it.
            this.CanSetResult = Observable.CombineLatest(QueuePosition, IsActive, _result.Select(r => r == CardResult.None), (queuePosition, isActive, isResultNone) =>
            {
                return queuePosition == 0 && isActive && isResultNone;
            }).ToReadOnlyReactiveProperty();
        }

        protected virtual void Start()
        {
            // If we've succeeded, wait for the SuccessDelay time and then say we've finished
            _result.Where(r => r == CardResult.Success).Delay(new System.TimeSpan(0, 0, 0, 0, (int)(SuccessDelay * 1000))).Subscribe(_ => _isFinished.Value = true).AddTo(this);

            // If we've failed, wait for the FailureDelay time and then say we've finished
            _result.Where(r => r == CardResult.Failure).Delay(new System.TimeSpan(0, 0, 0, 0, (int)(FailureDelay * 1000))).Subscribe(_ => _isFinished.Value = true).AddTo(this);

            // If we've finished, wait for the destroy delay and then destroy this card
            _isFinished.Where(r => r).Delay(new System.TimeSpan(0, 0, 0, 0, (int)(DestroyDelay * 1000))).Subscribe(_ => Destroy(this.gameObject)).AddTo(this);
        }

        protected void SetResult(CardResult result)
        {
            // Calls are ignored while CanSetResult is false; once a result is accepted it is no
            // longer None, so the first accepted result is final.
            if (CanSetResult.Value)
            {
                this._result.Value = result;
            }
        }
    }
}
