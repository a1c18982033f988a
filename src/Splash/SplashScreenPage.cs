using System;
using System.Collections;
using UnityEngine;

namespace Splash
{

    /// <summary>
    /// Animates one splash page by running its instructions on a single timeline, then fading the
    /// whole page out.
    /// </summary>
    public class SplashScreenPage : MonoBehaviour
    {
        [Serializable]
        public class AnimationInstruction
        {
            public enum InstructionType
            {
                FadeIn,
                FadeOut,
                Wait
            }

            /// <summary>
            /// Canvas that wil have alpha manipulated
            /// </summary>
            public CanvasGroup canvasGroup;

            public AnimationInstruction.InstructionType instructionType;

            /// <summary>
            /// How long to wait on the instruction
            /// </summary>
            public float waitDuration;

            /// <summary>
            /// If true forces the canvas to be at alpha 0 to start animation
            /// </summary>
            public bool initializeCanvasTransparent = true;
        }

        /// <summary>
        /// Canvas group for the entire page
        /// </summary>
        public CanvasGroup m_PageCanvasGroup;

        /// <summary>
        /// All canvas groups to be animated
        /// </summary>
        public CanvasGroup[] m_CanvasGroups;

        public AnimationInstruction[] instructions;

        /// <summary>
        /// The amount of time we wait between fade of each canvas group
        /// </summary>
        public float m_FadeInterval = 0.15f;

        /// <summary>
        /// How long each fade will last
        /// </summary>
        public float m_FadeDuration = 0.2f;

        /// <summary>
        /// Delay before the page fade sserts
        /// </summary>
        public float m_PageFadeOutDelay = 1.2f;

        /// <summary>
        /// How long the fade out will take for the page
        /// </summary>
        public float m_PageFadeOutDuration = 0.3f;

        /// <summary>
        /// Track when animation finish
        /// </summary>
        private Coroutine m_AnimationRoutine;

        /// <summary>
        /// Setup objects for animation
        /// </summary>
        public void Setup()
        {
            // Default all the alpha to zero
            for(int count = 0; count < instructions.Length; count++)
            {
                // Wait instructions may leave canvasGroup empty, so it is checked before resetting
                // alpha.
                if(instructions[count].canvasGroup && instructions[count].initializeCanvasTransparent)
                {
                    instructions[count].canvasGroup.alpha = 0.0f;
                }
            }
            
            // The page stays invisible until RunAnimation sets its alpha to 1.
            m_PageCanvasGroup.alpha = 0.0f;
        }

        /// <summary>
        /// Runs the animation instructions
        /// </summary>
        public Coroutine RunAnimation(System.Action action = null)
        {
            // m_AnimationRoutine is never cleared, so a page animates only once. Later calls
            // return the same coroutine and ignore their action.
            if(m_AnimationRoutine == null)
            {
                m_AnimationRoutine = StartCoroutine(AnimationRoutine(action));
            }
            else
            {
                Debug.LogWarning("Animation routine already running, returning animation in progress.");
            }    

            return m_AnimationRoutine;
        }

        /// <summary>
        /// Animation routine interator
        /// </summary>
        private IEnumerator AnimationRoutine(System.Action action = null)
        {
            // Make sure the page is visible
            m_PageCanvasGroup.alpha = 1.0f;

            // totalDuration is the start offset for the next fade. A fade advances it by
            // m_FadeInterval, not by its own length, so fades overlap. For example, FadeIn, Wait
            // 1, FadeIn with the defaults start at 0 s and 1.15 s, and the page fade-out begins at
            // 1.3 + 0.2 + 1.2 = 2.7 s.
            float totalDuration = 0.0f;

            // Animate each canvas group
            for (int count = 0; count < instructions.Length; count++)
            {
                if(instructions[count].instructionType == AnimationInstruction.InstructionType.Wait)
                {
                    totalDuration += instructions[count].waitDuration;
                    continue;
                }
               
               // FadeIn goes from 0 to 1, FadeOut from 1 to 0.
               float fromValue = instructions[count].instructionType == AnimationInstruction.InstructionType.FadeIn ? 0.0f : 1.0f;
               float toValue = 1.0f - fromValue;

                // Animate the fade
                StartCoroutine(FadeCanvasGroup(instructions[count].canvasGroup, totalDuration, m_FadeDuration, fromValue, toValue));

                totalDuration += m_FadeInterval;  // Stagger fade
            }
            
            // Just invoke the action, the action will decide to run in parallel or if we needs to run before the next step
            if(action != null)
            {
                // Runs in the same call that started this routine, after every fade is scheduled
                // but before any of them has progressed.
                action.Invoke();
            }
            // The extra m_FadeDuration lets the last staggered fade finish before the page
            // fade-out delay starts.
            totalDuration += m_FadeDuration + m_PageFadeOutDelay;
            // Wait until were done with animation instructions
            yield return new WaitForSeconds(totalDuration);

            // Start the page fade out
            yield return StartCoroutine(FadeCanvasGroup(m_PageCanvasGroup, 0.0f, m_PageFadeOutDuration, 1.0f, 0.0f));
        }

        /// <summary>
        /// Uses scaled time, so it pauses while timeScale is 0. A duration of 0 makes t infinite on
        /// the first step, which clamps to the end value in one frame.
        /// </summary>
        private IEnumerator FadeCanvasGroup(CanvasGroup canvasGroup, float delay, float duration, float start = 0.0f, float end = 1.0f)
        {
            // Wait for given delay
            yield return new WaitForSeconds(delay);

            float t = 0.0f;
            while (t < 1.0f)
            {
                t += Time.deltaTime / duration;
                // Clamp01 makes the final frame land exactly on the end value, even when t
                // overshoots 1.
                canvasGroup.alpha = Mathf.Lerp(start, end, Mathf.Clamp01(t));
                yield return null;
            }
        }

    }
}
