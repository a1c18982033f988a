/*
 * Plays a one-shot scale-and-fade on a UI element, hides it for a random pause, then restarts with
 * a new tilt and horizontal pivot. Update moves through three phases on one clock: it animates for
 * duration seconds, stays culled for interval seconds, then calls SetupNewAnimation to reset the
 * clock and re-randomize. A single random number sets both pivot and rotation, so the two always
 * vary together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
	public class BackgroundPlanes : MonoBehaviour
	{
        public float duration = 3;
        public float minInterval = 3;
        public float maxInterval = 6;

        public float maxRotationRange = 15;
        /// <summary>
        /// Pivot x is drawn from 0.5 ± this value, in normalized rect units.
        /// </summary>
        public float maxPivotOffset = 0.2f;

		public AnimationCurve scaleCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 2.0f);
        public AnimationCurve alphaCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);

        private RectTransform rectTransform;
        private CanvasRenderer canvasRenderer;
        private float animationTime;
        private Vector3 scale;
        private float interval;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            canvasRenderer = GetComponent<CanvasRenderer>();

            scale = new Vector3(1, 1, 1);

            SetupNewAnimation();
        }

        private void Update()
        {
            animationTime += Time.deltaTime;
            // With duration 3 and interval 4.2: the element animates from 0 to 3 s, is culled from
            // 3 to 7.2 s, and restarts on the first frame at or past 7.2 s.
            if (animationTime < duration)
            {
                SetProgress(animationTime / duration);
            }
            else if (animationTime < duration + interval)
            {
                // Culling hides the element during the pause and leaves its last scale and alpha
                // as they were.
                canvasRenderer.cull = true;
            }
            else
            {
                SetupNewAnimation();
            }
        }

        private void SetupNewAnimation()
        {
            animationTime = 0;

            // Unculling before SetProgress(0) makes the new run show at its start scale and alpha
            // from its first frame.
            canvasRenderer.cull = false;
            SetProgress(0);

            interval = Random.Range(minInterval, maxInterval);

            // One value feeds both pivot and rotation. With the defaults, rand 0 gives pivot x 0.3
            // and −15°, and rand 1 gives 0.7 and +15°.
            float rand = Random.value;

            Vector2 pivot = rectTransform.pivot;
            pivot.x = Mathf.Lerp(0.5f - maxPivotOffset, 0.5f + maxPivotOffset, rand);
            rectTransform.pivot = pivot;

            rectTransform.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(-maxRotationRange, maxRotationRange, rand));
        }

        private void SetProgress(float progress01)
        {
            scale.x = scale.y = scale.z = this.scaleCurve.Evaluate(progress01);
            rectTransform.localScale = scale;

            canvasRenderer.SetAlpha(this.alphaCurve.Evaluate(progress01));
        }
	}
}
