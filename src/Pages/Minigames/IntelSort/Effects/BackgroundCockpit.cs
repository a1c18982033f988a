/*
 * Drifts a UI element around its laid-out position, easing toward a new random offset each time a
 * move finishes. The turbulence value (0–1) blends each parameter from the calm set toward the
 * turbulent set: move duration, offset bounds and easing curve. At full turbulence the element
 * jitters quickly within smaller bounds. TriggerTurbulence starts a coroutine that drives
 * turbulence along turbulenceDecayCurve over turbulenceDuration, and Update reads the current
 * value every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(RectTransform))]
	public class BackgroundCockpit : MonoBehaviour
	{
        [Range(0, 1)]
        public float turbulence;

        /// <summary>
        /// Calm half-extents of the random offset on x and y, in anchored-position units.
        /// </summary>
        public Vector2 movementBounds = new Vector2(15, 30);
        public float movementDuration = 3;
        public AnimationCurve movementCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

        public Vector2 turbulenceMovementBounds = new Vector2(7, 7);
        public float turbulenceMovementDuration = 0.04f;
        public AnimationCurve turbulenceMovementCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

        public float turbulenceDuration = 1;
        public AnimationCurve turbulenceDecayCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

        private RectTransform rectTransform;

        private Vector2 startAnchoredPosition;
        private Vector2 endAnchoredPosition;
        private Vector2 initialAnchoredPosition;

        private float movementProgress;

        private Coroutine turbulenceRoutine;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            // Offsets are added to this baseline, so the element wanders around where it was
            // placed rather than around zero.
            initialAnchoredPosition = rectTransform.anchoredPosition;

            startAnchoredPosition = new Vector2();
            endAnchoredPosition = new Vector2();

            // Both points start at zero, and this first call copies end into start, so the first
            // move begins at the baseline.
            SetNewTargetPosition();
        }

        private void Update()
        {
            // The divisor blends the two durations: at turbulence 0.5 a move takes Lerp(3, 0.04,
            // 0.5) = 1.52 seconds.
            movementProgress += Time.deltaTime / Mathf.Lerp(movementDuration, turbulenceMovementDuration, turbulence);
            if (movementProgress >= 1)
            {
                // Snaps to the exact target before picking the next one; any progress past 1 is
                // dropped rather than carried into the next move.
                SetProgress(1);
                SetNewTargetPosition();
                movementProgress = 0;
            }
            else
            {
                SetProgress(movementProgress);
            }
        }

        private void SetNewTargetPosition()
        {
            // Chaining from the previous end keeps the path continuous, with no jump between
            // moves.
            startAnchoredPosition = endAnchoredPosition;

            // At turbulence 0 the bounds are ±15 by ±30; at 1 they shrink to ±7 by ±7.
            float maxX = Mathf.Lerp(movementBounds.x, turbulenceMovementBounds.x, turbulence);
            float maxY = Mathf.Lerp(movementBounds.y, turbulenceMovementBounds.y, turbulence);

            float x = Random.Range(-maxX, maxX);
            float y = Random.Range(-maxY, maxY);

            endAnchoredPosition.Set(x, y);
        }

        private void SetProgress(float progress01)
        {
            float basicMoveAlpha = movementCurve.Evaluate(progress01);
            float turbulenceMoveAlpha = turbulenceMovementCurve.Evaluate(progress01);
            // Both curves are always evaluated and blended, so the easing shape changes smoothly
            // as turbulence changes mid-move.
            float moveAlpha = Mathf.Lerp(basicMoveAlpha, turbulenceMoveAlpha, turbulence);

            rectTransform.anchoredPosition = initialAnchoredPosition + Vector2.Lerp(startAnchoredPosition, endAnchoredPosition, moveAlpha);
        }

        public void TriggerTurbulence()
        {
            // Only one run at a time: calls made while a run is active are ignored and do not
            // restart it.
            if (turbulenceRoutine == null)
            {
                turbulenceRoutine = StartCoroutine(TurbulenceRoutine());
            }
        }

        public IEnumerator TurbulenceRoutine()
        {
            float t = 0;
            while (t < 1)
            {
                t += Time.deltaTime / turbulenceDuration;
                // Turbulence takes the curve's value at t. The value reached on the last step, at
                // or past 1, stays in place after the routine ends.
                turbulence = turbulenceDecayCurve.Evaluate(t);
                yield return null;
            }

            // Clearing the handle lets the next TriggerTurbulence start a fresh run.
            turbulenceRoutine = null;
        }
	}
}
