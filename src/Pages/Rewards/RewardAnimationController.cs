namespace Pages.Rewards
{
    using System;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Plays the reward card reveal when the page starts: the card shows its back, turns over
    /// (half way it switches to its front and starts revealing the reward image), and once the
    /// reward image is fully revealed the reveal-complete callback runs, once.
    /// </summary>
    public class RewardAnimationController : MonoBehaviour
    {
        public RewardCard rewardCard;

        [Tooltip("Turned about Y to flip the card, e.g. the card's holder (the card sets its own rotation). Without it the faces just swap.")]
        public Transform flipTransform;

        public float startDelay = 0.5f;
        public float flipDuration = 0.6f;
        public AnimationCurve flipCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        private Action revealCompleteCallback;
        private bool revealComplete;

        private void Start()
        {
            StartCoroutine(PlayReveal());
        }

        /// <summary>
        /// The callback runs when the reveal ends, or at once if it already has.
        /// </summary>
        public void SetRevealCompleteCallback(Action callback)
        {
            if (revealComplete)
            {
                callback();
            }
            else
            {
                revealCompleteCallback = callback;
            }
        }

        private IEnumerator PlayReveal()
        {
            if (rewardCard == null)
            {
                Debug.LogError("RewardAnimationController has no reward card to reveal");
                CompleteReveal();
                yield break;
            }

            rewardCard.Conceal();
            rewardCard.ShowCardBack();
            SetFlipAngle(0f);

            yield return new WaitForSeconds(startDelay);

            // Turns the card 180 degrees about Y; at 90 degrees its back faces away, so the front
            // and the (mirrored) reward image take over.
            bool frontShown = false;
            float t = 0f;
            while (t < 1f)
            {
                t += Time.deltaTime / flipDuration;
                float progress = flipCurve.Evaluate(Mathf.Clamp01(t));
                SetFlipAngle(180f * progress);

                if (!frontShown && progress >= 0.5f)
                {
                    frontShown = true;
                    rewardCard.ShowCardFront();
                    rewardCard.Reveal();
                }
                yield return null;
            }

            if (!frontShown)
            {
                rewardCard.ShowCardFront();
                rewardCard.Reveal();
            }

            yield return new WaitForSeconds(rewardCard.revealImageDuration);

            CompleteReveal();
        }

        private void SetFlipAngle(float angle)
        {
            if (flipTransform != null)
            {
                flipTransform.localRotation = Quaternion.Euler(0f, angle, 0f);
            }
        }

        private void CompleteReveal()
        {
            revealComplete = true;
            if (revealCompleteCallback != null)
            {
                Action callback = revealCompleteCallback;
                revealCompleteCallback = null;
                callback();
            }
        }
    }
}
