/*
 * Adds bomb-specific looks to the shared card animation: a timer image drained from
 * TimeToDetonate, a fly-away on success and an Animator explosion on failure.
 */
namespace Pages.Minigames.IntelSort.Cards
{
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Animator))]
    public class BombCardAnimator : CardAnimator
    {
        Animator _animator;

        public float SuccessAnimationSpeed;
        public Image TimerImage;

        protected override void Start()
        {
            base.Start();

            _animator = GetComponent<Animator>();

            ((BombCard)this.Card).TimeToDetonate.Subscribe(t => TimerImage.fillAmount = (t / ((BombCard)this.Card).DetonateDelay)).AddTo(this);
        }

        protected override void SetSuccessTransformation()
        {
            float lerpProgress = SuccessAnimationSpeed * Time.deltaTime;

            // Targets twenty times the drag position so the card flies off in the direction it was
            // dragged while shrinking and fading out.
            SetLocalPosition(Card.DragPosition.Value * 20, lerpProgress);
            SetLocalRotation(Vector3.zero, lerpProgress);
            SetLocalScale(0f, lerpProgress);
            SetAlpha(0, lerpProgress);
            SetShadowScale(DragShadowScale, lerpProgress);
        }

        protected override void SetFailureTransformation()
        {
            // UpdateTransform calls this each frame once the result is Failure.
            _animator.SetTrigger("Explode");
        }
    }
}
