using System.Collections;
using UnityEngine;

namespace PagesSystem
{
	[RequireComponent(typeof(RectTransform))]
	public class PageAnimator : MonoBehaviour
	{
		private RectTransform _rectTransform;

		private IPageAnimationDelegate m_PageAnimationDelegate;

		public float Duration;
		private CanvasGroup m_CanvasGroup;
		private float m_FadeMax = 1.0f, m_FadeMin = 0.2f;
		private float m_ScaleMax = 1.0f, m_ScaleMin = 0.97f;

		private void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
			m_CanvasGroup = GetComponent<CanvasGroup>();
			// A CanvasGroup is added if missing so the fade always has something to change.
			if (m_CanvasGroup == null)
				m_CanvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		
		public void SetAnimationDelegate(IPageAnimationDelegate animationDelegate)
		{
			m_PageAnimationDelegate = animationDelegate;
		}

		/// <summary>
		/// Instantly sets the position of this page to "in" state
		/// </summary>
		/// <param name="transitionType">Transition type</param>
		public void SetInState(PageTransitionType transitionType)
		{
			_rectTransform.anchoredPosition = GetInPosition(transitionType);
		}

		/// <summary>
		/// Animates from previous state to "in" state
		/// </summary>
		/// <param name="transitionType">Transition type</param>
		/// <returns>Coroutine to wait for</returns>
		public IEnumerator AnimateInState(PageTransitionType transitionType)
		{
			return AnimatePosition(GetOutPosition(transitionType), GetInPosition(transitionType), PageAnimationTransitionDirection.TransitionIn);
		}

		/// <summary>
		/// Instantly sets the position of this page to "out" state
		/// </summary>
		/// <param name="transitionType">Transition type</param>
		public void SetOutState(PageTransitionType transitionType)
		{
			_rectTransform.anchoredPosition = GetOutPosition(transitionType);
		}

		/// <summary>
		/// Animates from previous state to "out" state
		/// </summary>
		/// <param name="transitionType">Transition type</param>
		/// <returns>Coroutine to wait for</returns>
		public IEnumerator AnimateOutState(PageTransitionType transitionType)
		{
			return AnimatePosition(GetInPosition(transitionType), GetOutPosition(transitionType), PageAnimationTransitionDirection.TransitionOut);
		}

		/// <summary>
		/// Animates between 2 positions according to time. Duration is determined by the value of Duration field.
		/// </summary>
		/// <param name="from">Position to animate from</param>
		/// <param name="to">Position to animate to</param>
		/// <returns>Coroutine to wait for</returns>
		private IEnumerator AnimatePosition(Vector2 from, Vector2 to, PageAnimationTransitionDirection transitionDirection, bool fade = false)
		{
			_rectTransform.anchoredPosition = from;
			// The page is shown at the start position for one frame before progress begins.
			yield return null;

			float startTime = Time.time;
			float p = 0.0f;
			while (p < 1.0f)
			{
				// For example, a Duration of 0.3 at 60 fps takes about 18 frames. A Duration of 0
				// ends on the first step.
				p += Time.deltaTime / Duration;
				float progress01 = Mathf.Clamp01(p);
				float t = GLTEase.QuadOut(progress01);
				_rectTransform.anchoredPosition = Vector2.Lerp(from, to, t);
				// The delegate gets both the linear progress and the eased value.
				if (m_PageAnimationDelegate != null)
					m_PageAnimationDelegate.OnPageAnimateTransition(progress01, t, transitionDirection);

				if (fade)
				{
					if (transitionDirection == PageAnimationTransitionDirection.TransitionOut)
					{
						// Fading out takes alpha from 1 to 0.2 and scale from 1 to 0.97. Fading in
						// reverses this.
						m_CanvasGroup.alpha = Mathf.Lerp(m_FadeMax, m_FadeMin, t);
						_rectTransform.localScale = Vector3.one * Mathf.Lerp(m_ScaleMax, m_ScaleMin, t);
					}
					else
					{
						m_CanvasGroup.alpha = Mathf.Lerp(m_FadeMin, m_FadeMax, t);
						_rectTransform.localScale = Vector3.one * Mathf.Lerp(m_ScaleMin, m_ScaleMax, t);
					}
				}
				yield return null;
			}

			// Snaps to the exact target. Alpha and scale need no snap because t reaches 1 on the
			// last step.
			_rectTransform.anchoredPosition = to;
		}

		/// <summary>
		/// Computes the "in" position for the current type of transition type
		/// </summary>
		/// <param name="transitionType">Transition type</param>
		/// <returns>"In" position</returns>
		private Vector2 GetInPosition(PageTransitionType transitionType)
		{
			// The "in" position is always the origin.
			return Vector2.zero;
		}

		/// <summary>
		/// Computes the "out" position for the current type of transition type
		/// </summary>
		/// <param name="transitionType">Transition type</param>
		/// <returns>"Out" position</returns>
		private Vector2 GetOutPosition(PageTransitionType transitionType)
		{
			// Vertical puts the page one page height below, Horizontal one width to the right, and
			// Fade leaves it at the origin. Any other type throws.
			if (transitionType == PageTransitionType.Vertical)
				return new Vector2(0, -_rectTransform.rect.height);
			else if (transitionType == PageTransitionType.Horizontal)
				return new Vector2(_rectTransform.rect.width, 0);

            if (transitionType == PageTransitionType.Fade)
            {
                return new Vector2(0, 0); 
            }

            throw new System.ArgumentOutOfRangeException("transitionType");
		}

        private Vector2 GetBackgroundOutPosition(PageTransitionType transitionType)
        {
            // Half a width to the left, e.g. width 1080 gives x = -540.
            return new Vector2(-_rectTransform.rect.width * 0.5f, 0);
        }

        public IEnumerator AnimatePushedOut()
        {
            return AnimatePosition(Vector2.zero, GetBackgroundOutPosition(PageTransitionType.Horizontal), PageAnimationTransitionDirection.TransitionOut, true);
        }

        public IEnumerator AnimatePulledIn()
        {
            return AnimatePosition(GetBackgroundOutPosition(PageTransitionType.Horizontal), Vector2.zero, PageAnimationTransitionDirection.TransitionIn, true);
        }

        public void ForcePulledIn()
        {
            // Resets all three properties the push and pull animations change, for when no
            // animation is run.
            _rectTransform.anchoredPosition = Vector2.zero;
            _rectTransform.localScale = Vector3.one;
            m_CanvasGroup.alpha = 1.0f;
        }
    }
}
