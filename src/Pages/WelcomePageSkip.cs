/*
 * Lets the player skip the welcome page by touch, in one of three modes set in the inspector. A
 * touch can fade in a skip button group that hides itself again, skip at once, or skip only when
 * two touches come close together. Each press counts once, because the flag set on the first
 * touching frame clears only when no fingers remain. Skipping goes through the welcome page's
 * continue handler.
 */
using System.Collections;
using UnityEngine;

namespace Pages
{
public class WelcomePageSkip : MonoBehaviour
{
        public enum SkipMode
        {
                RevealButton,
                SingleTapToSkip,
                DoubleTapToSkip
        }

        public SkipMode skipMode;
        public WelcomePage welcomePage;

        [Header("UI Mode References")]
        public CanvasGroup canvasGroup;

        public float transitionDuration = 0.3f;
        public float autoHideDelay = 2.0f;
        private Coroutine m_AnimationRoutine;

        private float m_DoubleTapInterval = 0.3f;
        private float m_HideAfterTime;

        /// <summary>
        /// Kept across restarts of the fade routine, so a new touch during a fade carries on from
        /// the current opacity instead of jumping.
        /// </summary>
        private float m_CurrentAlpha;
        private bool m_Visible;
        private bool m_TouchDown;
        private float m_LastTouchTime;

        private void Awake()
        {
                canvasGroup.alpha = 0.0f;
                canvasGroup.interactable = false;
        }

        private void Update()
        {
                if (!m_TouchDown && Input.touchCount > 0)
                {
                        TriggerSkipAction();
                }
                if (Input.touchCount == 0)
                {
                        m_TouchDown = false;
                }
        }

        private void TriggerSkipAction()
        {
                m_TouchDown = true;
                switch (skipMode)
                {
                        case SkipMode.RevealButton:
                                RevealSkipButton();
                                break;
                        case SkipMode.SingleTapToSkip:
                                welcomePage.OnContinuePressed();
                                break;
                        case SkipMode.DoubleTapToSkip:
                                // Skips when this touch lands within m_DoubleTapInterval of the
                                // previous one, for example touches at 5.0 s and 5.2 s. The time
                                // is stored either way, so the next pair is measured from this
                                // touch.
                                if (m_LastTouchTime + m_DoubleTapInterval >= Time.time)
                                {
                                        welcomePage.OnContinuePressed();
                                }
                                m_LastTouchTime = Time.time;
                                break;
                }
        }

        private void RevealSkipButton()
        {
                m_Visible = true;
                // Stopping the running routine first makes each touch restart the fade-in and the
                // auto-hide delay.
                if (m_AnimationRoutine != null)
                        StopCoroutine(m_AnimationRoutine);
                m_AnimationRoutine = StartCoroutine(ButtonRoutine());
        }

        private IEnumerator ButtonRoutine()
        {
                canvasGroup.interactable = true;

                while (m_CurrentAlpha < 1.0f)
                {
                        m_CurrentAlpha += Time.deltaTime / transitionDuration;
                        canvasGroup.alpha = Mathf.Clamp01(m_CurrentAlpha);
                        yield return null;
                }

                // Once fully shown, the group stays for autoHideDelay before fading out. It
                // becomes non-interactable again only after it reaches zero.
                yield return new WaitForSeconds(autoHideDelay);

                while (m_CurrentAlpha > 0.0f)
                {
                        m_CurrentAlpha -= Time.deltaTime / transitionDuration;
                        canvasGroup.alpha = Mathf.Clamp01(m_CurrentAlpha);
                        yield return null;
                }

                canvasGroup.interactable = false;
                m_AnimationRoutine = null;
        }
}
}
