/*
 * Drives a regular card's resolve animations one frame per call. On success the card moves toward
 * its type's preview, shrinking, straightening and fading; on failure its pieces scatter outward
 * while the card fades. Each call passes a step of Time.deltaTime times the matching speed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pages.Minigames.IntelSort.Cards
{
    public class RegularCardAnimator : CardAnimator
    {
        [NonSerialized]
        public RegularCardPreview RegularCardPreview;

        public float SuccessAnimationSpeed;
        public float FailureAnimationSpeed;
        public float ExplodeLength;

        private RegularCardVisual RegularCardVisual
        {
            get { return (RegularCardVisual) CardVisual; }
        }

        protected override void SetSuccessTransformation()
        {
            RectTransform target = RegularCardPreview.RectTransform;
            // Reparenting keeps the world position, so the card does not jump; it happens only
            // once, because later frames find the card already parented.
            if (Card.transform.parent != target)
                Card.transform.SetParent(target, true);
            
            float lerpProgress = Time.deltaTime * SuccessAnimationSpeed;
            SetLocalPosition(Card.transform.InverseTransformPointOnParent(RegularCardPreview.transform.position), lerpProgress);
            SetLocalScale(0, lerpProgress);
            SetLocalRotation(Vector3.zero, lerpProgress);
            SetAlpha(0, lerpProgress);
            SetShadowScale(DragShadowScale, lerpProgress);
        }

        protected override void SetFailureTransformation()
        {
            float lerpProgress = Time.deltaTime * FailureAnimationSpeed;
            // The shadow receives ten times the step given to the pieces.
            SetShadowScale(0, lerpProgress * 10);
            foreach (RegularCardVisualPiece piece in RegularCardVisual.Pieces)
                AnimatePiece(piece, lerpProgress);
            SetAlpha(0, lerpProgress);
        }

        private void AnimatePiece(RegularCardVisualPiece piece, float lerpProgress)
        {
            // Moves the piece part of the way toward ExplodeLength along its direction. With
            // FailureAnimationSpeed 6 at 60 fps, t is 0.1, so each frame covers a tenth of the
            // remaining distance. A zero ExplodeDirection stays zero when normalized, which pulls
            // the piece to its local origin.
            piece.transform.localPosition = Vector3.Lerp(piece.transform.localPosition,
                piece.ExplodeDirection.normalized * ExplodeLength, lerpProgress);
        }
    }
}
