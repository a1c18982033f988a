/*
 * Moves and fades a card's visual each frame according to its state. While unresolved, it eases
 * toward a queue pose or follows the drag; once resolved, it hands over to the subclass success
 * and failure animations. The queue pose comes from animation curves sampled at the card's queue
 * position. Each setter eases a value part of the way to its target, so calling it every frame
 * gives smooth motion.
 */
namespace Pages.Minigames.IntelSort.Cards
{
    using System;
    using UniRx;
    using UnityEngine;

    public abstract class CardAnimator : MonoBehaviour
    {
        /// <summary>
        /// Used as a rate per second: at 10 and 60 frames per second, each frame covers about 0.17
        /// of the remaining distance.
        /// </summary>
        public float DragAnimationSpeed;
        public float DragRotateAngle;
        public float DragShadowScale;
        public float DragScale;

        public AnimationCurve QueuePositionHeightModifierCurve;
        public AnimationCurve QueueScaleCurve;
        public AnimationCurve QueuePositionCurve;
        public AnimationCurve QueueRotationCurve;
        /// <summary>
        /// Queue position at which the curves reach their end; positions beyond it all get the same
        /// pose.
        /// </summary>
        public int QueueMaximumPosition;

        protected Card Card { get; private set; }
        protected CardVisual CardVisual { get; private set; }

        private float _queuePositionChangedTime;


        /// <summary>
        /// Card and CardVisual are looked up here. The first pose uses progress 1 so a new card
        /// appears in place rather than sliding in.
        /// </summary>
        protected virtual void Start()
        {
            this.Card = GetComponent<Card>();
            this.CardVisual = GetComponent<CardVisual>();

            this.Card.QueuePosition.Subscribe(queuePosition => {
                // Records the time of each queue move, including the initial value emitted on
                // subscribe.
                _queuePositionChangedTime = Time.time;
            }).AddTo(this);

            SetNoneDragTransformation(animated: false);
        }

        protected virtual void Update()
        {
            this.UpdateTransform();
        }

        void UpdateTransform()
        {
            // Success and failure keep calling their transformation every frame until the card is
            // destroyed.
            switch (this.Card.Result.Value)
            {
                case CardResult.None:
                    if (this.Card.IsDragged.Value)
                    {
                        SetDragTransformation();
                    }
                    else
                    {
                        SetNoneDragTransformation();
                    }
                    break;

                case CardResult.Success:
                    SetSuccessTransformation();
                    break;

                case CardResult.Failure:
                    SetFailureTransformation();
                    break;
            }
        }

        void SetNoneDragTransformation(bool animated = true)
        {
            float lerpProgress = animated ? Time.deltaTime * this.DragAnimationSpeed : 1f;

            int queuePosition = this.Card.QueuePosition.Value;

            SetLocalPosition(GetQueuePosition(queuePosition), lerpProgress);
            SetLocalScale(GetQueueScale(queuePosition), lerpProgress);
            SetLocalRotation(new Vector3(0, 0, GetQueueRotation(queuePosition)), lerpProgress);
            SetAlpha(1.0f, lerpProgress);
            SetShadowScale(1, lerpProgress);
        }

        void SetDragTransformation()
        {
            float lerpProgress = Time.deltaTime * this.DragAnimationSpeed;

            SetLocalPosition(this.Card.transform.InverseTransformPointOnParent(this.Card.DragPosition.Value), lerpProgress);
            SetLocalScale(DragScale, lerpProgress);
            // Tilts against horizontal drag: DragPosition.x of 0.5 with DragRotateAngle 20 gives
            // -10 degrees on z.
            SetLocalRotation(new Vector3(0, 0, -Card.DragPosition.Value.x * DragRotateAngle), lerpProgress);
            SetAlpha(1, lerpProgress);
            SetShadowScale(DragShadowScale, lerpProgress);
        }



        protected abstract void SetSuccessTransformation();
        protected abstract void SetFailureTransformation();





        /// <summary>
        /// Eases from this component's own local position toward the target and writes the result
        /// to the visual's transform; a lerpProgress of 1 jumps straight to the target.
        /// </summary>
        protected void SetLocalPosition(Vector2 localPosition, float lerpProgress)
        {
            this.CardVisual.transform.localPosition = Vector2.Lerp(this.transform.localPosition, localPosition, lerpProgress);
        }

        protected void SetLocalScale(float localScale, float lerpProgress)
        {
            this.CardVisual.transform.localScale = Vector3.one * Mathf.Lerp(this.transform.localScale.x, localScale, lerpProgress);
        }

        protected void SetLocalRotation(Vector3 localEulerAngles, float lerpProgress)
        {
            this.CardVisual.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, Quaternion.Euler(localEulerAngles), lerpProgress);
        }

        protected void SetAlpha(float alpha, float lerpProgress)
        {
            // Alpha and shadow scale are read back from the visual's reactive values, so each call
            // continues from the last eased value.
            this.CardVisual.Alpha.Value = Mathf.Lerp(this.CardVisual.Alpha.Value, alpha, lerpProgress);
        }

        protected void SetShadowScale(float scale, float lerpProgress)
        {
            this.CardVisual.ShadowScale.Value = Mathf.Lerp(this.CardVisual.ShadowScale.Value, scale, lerpProgress);
        }

        float GetQueueRotation(int queuePosition)
        {
            // Normalises the position to 0..1: with QueueMaximumPosition 4, position 2 samples the
            // curve at 0.5 and position 6 at 1.
            float queuePositionProgress = Mathf.Clamp01(queuePosition / (float)this.QueueMaximumPosition);
            return this.QueueRotationCurve.Evaluate(queuePositionProgress);
        }

        float GetQueueScale(int queuePosition)
        {
            float queuePositionProgress = Mathf.Clamp01(queuePosition / (float)this.QueueMaximumPosition);
            return this.QueueScaleCurve.Evaluate(queuePositionProgress);
        }

        Vector3 GetQueuePosition(int queuePosition)
        {
            float queuePositionProgress = Mathf.Clamp01(queuePosition / (float)this.QueueMaximumPosition);
            // The position curve gives only a vertical offset, so queued cards stay centred
            // horizontally.
            return Vector3.up * this.QueuePositionCurve.Evaluate(queuePositionProgress);
        }

    }
}
