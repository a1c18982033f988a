/*
 * Plays the welcome page's intro animation. The folder image slides into place, the text group
 * fades in, and then each image slides in one after another with a pause after each. Every slide
 * starts above its laid-out position, enlarged and rotated, and eases into its editor-set anchored
 * position at scale 1 with no rotation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
	public class WelcomePageSequence : MonoBehaviour
	{
		[System.Serializable]
		public class WelcomePageImage
		{
			public Image image;
			public RectTransform rectTransform;
			public float angle;
		}
		
		public WelcomePageImage folder;
		public WelcomePageImage[] images;
		public CanvasGroup textCanvasGroup;

		public AnimationCurve slideCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public float slideDuration = 1.3f;
		public float slideInterval = 1.0f;
		public float textRevealDuration = 0.5f;
		public float slideAssetScale = 1.1f;
		
		private Coroutine m_AnimationRoutine;

		private void Awake()
		{
			ResetAnimation();
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Space))
				PlayAnimation();
		}

		private void ResetAnimation()
		{
			folder.image.enabled = false;
			for (int i = 0; i < images.Length; ++i)
			{
				images[i].image.enabled = false;
			}
			
			textCanvasGroup.interactable = false;
			textCanvasGroup.alpha = 0.0f;
		}

		/// <summary>
		/// Starts the sequence only if none is running and returns the running coroutine either
		/// way. The handle is cleared at the end, so the sequence can be replayed, and each run
		/// hides everything first.
		/// </summary>
		public Coroutine PlayAnimation()
		{
			if (m_AnimationRoutine == null)
				m_AnimationRoutine = StartCoroutine(AnimationRoutine());
			return m_AnimationRoutine;
		}

		private IEnumerator AnimationRoutine()
		{
			ResetAnimation();
			
			yield return StartCoroutine(Slide(folder));
			
			float t = 0.0f;
			textCanvasGroup.interactable = true;
			while (t < 1.0f)
			{
				// With textRevealDuration 0.5 at 60 frames per second, t rises about 0.033 a
				// frame, so the text is fully shown after roughly 30 frames.
				t += Time.deltaTime / textRevealDuration;
				textCanvasGroup.alpha = t;
				yield return null;
			}
			
			yield return new WaitForSeconds(slideInterval);

			for (int i = 0; i < images.Length; ++i)
			{
				yield return StartCoroutine(Slide(images[i]));
				yield return new WaitForSeconds(slideInterval);
			}

			m_AnimationRoutine = null;
		}

		private IEnumerator Slide(WelcomePageImage asset)
		{
			var targetAnchoredPosition = asset.rectTransform.anchoredPosition;
			var anchoredPosition = new Vector2(targetAnchoredPosition.x, targetAnchoredPosition.y);
			var scale = Vector3.one;

			const float SLIDE_OFFSET = 333.5f;
			float offscreenY = targetAnchoredPosition.y + SLIDE_OFFSET;
			
			asset.image.enabled = true;

			float t = 0.0f;
			while (t < 1.0f)
			{
				t += Time.deltaTime / slideDuration;

				// Clamping makes the last frame land exactly on the target. With slideDuration
				// 1.3, at 0.65 s t is 0.5 and the default ease also gives 0.5, so the scale is
				// 1.05 and y sits 166.75 above the target.
				float progress01 = slideCurve.Evaluate(Mathf.Clamp01(t));
				scale.x = scale.y = scale.z = Mathf.Lerp(slideAssetScale, 1.0f, progress01);
				asset.rectTransform.localScale = scale;
				anchoredPosition.y = Mathf.Lerp(offscreenY, targetAnchoredPosition.y, progress01);
				asset.rectTransform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(asset.angle, 0, progress01));
				asset.rectTransform.anchoredPosition = anchoredPosition;
				yield return null;
			}
		}
	}
}
