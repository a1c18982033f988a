/*
 * Loops a UI element through an endless scale-and-fade cycle. Update advances a 0–1 progress and
 * wraps it at 1, and SetProgress maps that progress through the two curves onto uniform local
 * scale and renderer alpha. With the default curves the element grows from 1x to 2x while fading
 * from opaque to clear, then snaps back and repeats.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
	public class BackgroundClouds : MonoBehaviour
	{
        public float duration = 3;
		public AnimationCurve scaleCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 2.0f);
        public AnimationCurve alphaCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);

        private RectTransform rectTransform;
        private CanvasRenderer canvasRenderer;
        private float progress;
        private Vector3 scale;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            canvasRenderer = GetComponent<CanvasRenderer>();

            scale = new Vector3(1, 1, 1);

            SetProgress(0);
        }

        private void Update()
        {
            // With duration 3 each second adds about 0.333, and the modulo turns 1.02 into 0.02,
            // so the cycle restarts instead of clamping.
            progress = (progress + Time.deltaTime / duration) % 1;
            SetProgress(progress);
        }

        private void SetProgress(float progress01)
        {
            // One curve value drives all three axes, so scaling is uniform; the cached scale
            // vector is overwritten in place each call.
            scale.x = scale.y = scale.z = this.scaleCurve.Evaluate(progress01);
            rectTransform.localScale = scale;

            canvasRenderer.SetAlpha(this.alphaCurve.Evaluate(progress01));
        }
	}
}
