/*
 * Shows a pulsing flash while time is low. SetTimeLow enables or disables the flash image and
 * unculls or culls its renderer. It also starts or stops a coroutine that sets the renderer's
 * alpha every frame from flashAlphaCurve, repeating each second. The stored coroutine handle keeps
 * at most one flash routine running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(Image))]
	public class LowTimeEffect : MonoBehaviour
	{
        public Image flashEffect;
        public CanvasRenderer flashEffectRenderer;

        public AnimationCurve flashAlphaCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

        private Coroutine flashRoutine;

        private void Awake()
        {
            // Starts hidden: the image is disabled and the renderer culled until the first
            // time-low call.
            SetTimeLow(false);
        }

        private void OnDisable()
        {
            // Disabling ends the flash, so the next time-low call starts a new one.
            if (flashRoutine != null)
            {
                StopCoroutine(flashRoutine);
                flashRoutine = null;
            }
        }

        public void SetTimeLow(bool isTimeLow)
        {
            flashEffect.enabled = isTimeLow;
            flashEffectRenderer.cull = !isTimeLow;

            if (isTimeLow)
            {
                // Repeated true calls do not stack routines; the running one continues with its
                // original start time.
                if (flashRoutine == null)
                {
                    flashRoutine = StartCoroutine(FlashRoutine());
                }
            }
            else
            {
                if (flashRoutine != null)
                {
                    StopCoroutine(flashRoutine);
                    flashRoutine = null;
                }
            }
        }

        private IEnumerator FlashRoutine()
        {
            float startTime = Time.time;

            // The enabled flag is rechecked each frame, so the loop ends once this component is
            // disabled.
            while (enabled)
            {
                // Repeat wraps elapsed time into 0–1; for example, 2.3 s after the start gives
                // 0.3, so the curve plays once per second from the moment the flash began.
                float flashTime = Mathf.Repeat(Time.time - startTime, 1);

                float curveFlash = flashAlphaCurve.Evaluate(flashTime);

                flashEffectRenderer.SetAlpha(curveFlash);
                yield return null;
            }
        }
	}
}
