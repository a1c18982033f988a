/*
 * Drives a reward card that tilts toward the pointer and can flip its reward into view. Pointer
 * events set a target position in screen-relative 0..1 coordinates and mark whether input is
 * active. Update eases the current position toward that target, or back to the centre, and turns
 * it into a tilt. Reveal and Conceal show or hide the mirrored reward image while a coroutine
 * plays the reveal effect.
 */
namespace Pages.Rewards
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [DisallowMultipleComponent]
    [RequireComponent(typeof(Animator))]
    public class RewardCard : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDragHandler
    {
        public Image cardBack;
        public Image cardFront;
        public Image rewardImage;
        public RevealImage revealImage;

        private RectTransform rectTransform;
        private Animator animator;

        public float revealImageDuration = 1f;
        public AnimationCurve revealImageCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        public float rotationSmoothTime = 2f;
        public Vector2 rotationRange = new Vector2(5f, 5f);
        public bool rotateWithInput = true;

        /// <summary>
        /// Pointer position divided by screen size, 0..1 on each axis.
        /// </summary>
        private Vector2 inputViewPosition;
        private bool inputActiveAndOver;

        private Vector2 currentPosition;
        private Vector2 idlePosition;
        private Vector2 rotationVelocity;
        /// <summary>
        /// Non-null only while a reveal is playing, so Reveal does not start a second one.
        /// </summary>
        private Coroutine revealRoutine;

        private void Awake()
        {
            this.animator = this.GetComponent<Animator>();
            this.rectTransform = this.GetComponent<RectTransform>();

            this.rewardImage.enabled = false;

            this.currentPosition = new Vector2(0.5f, 0.5f);
            this.idlePosition = new Vector2(0.5f, 0.5f);

            this.rotationVelocity = new Vector2();
            this.inputViewPosition = new Vector2();
        }

        private void Update()
        {
            // The target falls back to the centre (0.5, 0.5) whenever the pointer is released or
            // leaves, or when rotateWithInput is off; speed is capped at 100 units per second.
            this.currentPosition = Vector2.SmoothDamp(this.currentPosition,
                this.inputActiveAndOver && this.rotateWithInput ? this.inputViewPosition : this.idlePosition, ref this.rotationVelocity,
                this.rotationSmoothTime, 100f, Time.deltaTime);

            // Maps 0..1 to -1..1 and scales by rotationRange, with the vertical position tilting
            // around X and the horizontal around Y: a settled x of 0.75 gives (0.25 * 2) * 5 = 2.5
            // degrees about Y.
            this.rectTransform.localRotation = Quaternion.Euler(
                (this.currentPosition.y - 0.5f) * 2f * this.rotationRange.y,
                (this.currentPosition.x - 0.5f) * 2f * this.rotationRange.x,
                0f);
        }

        private void OnDisable()
        {
            // Deactivating stops the reveal without it reaching its end, so the next Reveal starts it anew.
            this.revealRoutine = null;
        }

        public void Reveal()
        {
            this.rewardImage.enabled = true;
            // A negative X scale mirrors the reward image horizontally, and Conceal restores a
            // positive one; using Abs keeps repeated calls from flipping it back.
            this.rewardImage.transform.localScale = new Vector3(-Mathf.Abs(this.rewardImage.transform.localScale.x), this.rewardImage.transform.localScale.y, this.rewardImage.transform.localScale.z);

            if (this.revealRoutine == null)
            {
                this.revealRoutine = this.StartCoroutine(this.RevealRoutine());
            }
        }

        private IEnumerator RevealRoutine()
        {
            var t = 0f;
            while (t < 1f)
            {
                // Advances so the loop lasts about revealImageDuration seconds; clamping keeps the
                // last sample at the curve's end rather than past it.
                t += Time.deltaTime / this.revealImageDuration;

                var revealProgress = this.revealImageCurve.Evaluate(Mathf.Clamp01(t));

                this.revealImage.SetRevealProgress(revealProgress);

                yield return null;
            }

            this.revealRoutine = null;
        }

        public void Conceal()
        {
            this.rewardImage.enabled = false;
            this.rewardImage.transform.localScale = new Vector3(Mathf.Abs(this.rewardImage.transform.localScale.x), this.rewardImage.transform.localScale.y, this.rewardImage.transform.localScale.z);
        }

        public void ShowCardBack()
        {
            this.cardBack.enabled = true;
            this.cardFront.enabled = false;
        }

        public void ShowCardFront()
        {
            this.cardBack.enabled = false;
            this.cardFront.enabled = true;
        }

        private void SetScreenToViewPosition(Vector2 screenPosition)
        {
            // Relative to the whole screen, not the card: on a 1080 by 1920 screen, a pointer at
            // (540, 960) gives (0.5, 0.5) and no tilt.
            this.inputViewPosition.Set(
                screenPosition.x / Screen.width,
                screenPosition.y / Screen.height);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            this.SetScreenToViewPosition(eventData.pointerCurrentRaycast.screenPosition); 
            this.inputActiveAndOver = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            this.inputActiveAndOver = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            this.SetScreenToViewPosition(eventData.pointerCurrentRaycast.screenPosition);
            this.inputActiveAndOver = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.inputActiveAndOver = false;
        }

        /// <summary>
        /// Only updates the position; the card follows the drag only while OnPointerDown or
        /// OnPointerEnter has left inputActiveAndOver set.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            this.SetScreenToViewPosition(eventData.pointerCurrentRaycast.screenPosition);
        }
    }
}
