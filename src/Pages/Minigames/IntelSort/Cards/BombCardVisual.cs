/*
 * Bomb card visuals: applies the shared ShadowScale value to the shadow transform and swaps the
 * background to a defused sprite.
 */
namespace Pages.Minigames.IntelSort.Cards
{
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class BombCardVisual : CardVisual
    {
        public Image cardBackground;
        public Image Shadow;
        public Sprite diffusedCardBackground;

        private void Start()
        {
            this.ShadowScale.Subscribe(SetShadowScale).AddTo(this);
        }

        void SetShadowScale(float shadowScale)
        {
            Shadow.transform.localScale = Vector3.one * shadowScale;
        }

        public void SwapToDiffusedVisual(bool swap)
        {
            if (swap)
            {
                // overrideSprite replaces the displayed sprite without touching the base sprite,
                // so setting it back to null restores the normal background.
                cardBackground.overrideSprite = diffusedCardBackground;
            }
            else
            {
                cardBackground.overrideSprite = null;
            }
        }
    }
}
