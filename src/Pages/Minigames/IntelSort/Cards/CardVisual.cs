/*
 * Base card visual that caches the card and its RectTransform in Awake and pushes every Alpha
 * change to the required CanvasGroup. ShadowScale is only stored here, for subclasses to apply.
 */
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort.Cards
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CardVisual : MonoBehaviour
    {
        public RectTransform RectTransform { get; private set; }
        protected Card Card { get; private set; }
        
        public readonly ReactiveProperty<float> ShadowScale = new ReactiveProperty<float>(1);
        public readonly ReactiveProperty<float> Alpha = new ReactiveProperty<float>(1);

        /// <summary>
        /// Subclasses that override this must call it, since Card, RectTransform and the alpha
        /// binding are set up only here.
        /// </summary>
        protected virtual void Awake()
        {
            Card = GetComponent<Card>();
            RectTransform = GetComponent<RectTransform>();

            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            Alpha.Subscribe(alpha => canvasGroup.alpha = alpha);
        }
    }
}
