/*
 * Animates a redeem-code button. After tooltipRevealDelay the tooltip slides in from the right
 * while fading in, and every packTransitionInterval the product image cross-fades to the next
 * sprite. OnEnable resets both alphas and restarts the two coroutines, and OnDisable stops them,
 * so each appearance of the button starts the animations over. The cross-fade puts the old sprite
 * on an overlay image above the new one and fades the overlay out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Pages
{
    public class RedeemCodeButton : MonoBehaviour
    {
        public Image productImage;
        public Image productTransitionImage;
        public CanvasGroup productTransitionGroup;
        public CanvasGroup tooltipGroup;
        public RectTransform tooltipRectTransform;

        [Header("Settings")] 
        public Sprite[] products;

        [Header("Settings")]
        public float packTransitionInterval = 5f;
        public float packTransitionDuration = 0.5f;

        public float tooltipRevealDelay = 5f;
        public float tooltipRevealDuration = 0.5f;
        public float tooltipSlideDistance = 8f;
        
        private Coroutine m_TooltipRevealRoutine;        
        private Coroutine m_ProductCycleRoutine;

        /// <summary>
        /// Index of the sprite in productImage; it is kept across disables, so cycling resumes from
        /// the same product.
        /// </summary>
        private int m_CurrentProductIndex = 0;

        private Vector2 m_TooltipPosition;

        private void Awake()
        {
            m_TooltipPosition = tooltipRectTransform.anchoredPosition;
        }

        private void OnEnable()
        {
            tooltipGroup.alpha = 0;
            productTransitionGroup.alpha = 0;
            
            // Any earlier routine is stopped first, so only one of each runs.
            if (m_TooltipRevealRoutine != null)
            {
                StopCoroutine(m_TooltipRevealRoutine);
                m_TooltipRevealRoutine = null;
            }
            m_TooltipRevealRoutine = StartCoroutine(RevealTooltip());
            
            if (m_ProductCycleRoutine != null)
            {
                StopCoroutine(m_ProductCycleRoutine);
                m_ProductCycleRoutine = null;
            }
            m_ProductCycleRoutine = StartCoroutine(ProductCycle());
        }

        private void OnDisable()
        {
            if (m_TooltipRevealRoutine != null)
            {
                StopCoroutine(m_TooltipRevealRoutine);
                m_TooltipRevealRoutine = null;
            }
            
            if (m_ProductCycleRoutine != null)
            {
                StopCoroutine(m_ProductCycleRoutine);
                m_ProductCycleRoutine = null;
            }
        }

        private IEnumerator RevealTooltip()
        {
            yield return new WaitForSeconds(tooltipRevealDelay);
            
            // The position the tooltip had when the button woke is the final position, so a reveal
            // cut short by OnDisable does not shift the next one; the tooltip slides in from
            // tooltipSlideDistance to its right.
            Vector2 targetPosition = m_TooltipPosition;
            Vector2 anchoredPosition = new Vector2(targetPosition.x, targetPosition.y);

            float t = 0f;
            while(t < 1)
            {
                t += Time.deltaTime / tooltipRevealDuration;

                float progress01 = GLTEase.QuadOut(t);
                // With tooltipSlideDistance 8 and a target x of 100, x starts at 108 and eases to
                // 100 as progress01 goes from 0 to 1.
                anchoredPosition.x = Mathf.Lerp(targetPosition.x + tooltipSlideDistance, targetPosition.x, progress01);
                
                tooltipRectTransform.anchoredPosition = anchoredPosition;
                tooltipGroup.alpha = progress01;

                yield return null;
            }
            
            // Cleared when the reveal finishes, so OnDisable and OnEnable have no routine to stop.
            m_TooltipRevealRoutine = null;
        }

        private IEnumerator ProductCycle()
        {
            do
            {
                yield return new WaitForSeconds(packTransitionInterval);

                float t = 0f;
                // Adding products.Length keeps the sum positive before the modulo; with three
                // sprites, index 2 gives (2 + 1 + 3) % 3 = 0. An empty array makes the modulo
                // throw.
                int nextProductIndex = (m_CurrentProductIndex + 1 + products.Length) % products.Length;

                // The old sprite goes on the overlay at full alpha and the new one underneath, so
                // fading the overlay reveals the change.
                productTransitionImage.sprite = products[m_CurrentProductIndex];
                productTransitionGroup.alpha = 1f;
                
                productImage.sprite = products[nextProductIndex];

                productTransitionImage.enabled = true;
                
                while (t < 1)
                {
                    t += Time.deltaTime / packTransitionDuration;

                    productTransitionGroup.alpha = 1f - t;

                    yield return null;
                }

                m_CurrentProductIndex = nextProductIndex;
                // The loop ends once the component is disabled or inactive; OnDisable also stops
                // it.
                productTransitionImage.enabled = false;
            } while (enabled && gameObject.activeInHierarchy);
        }
    }
}
