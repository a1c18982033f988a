/*
 * Regular card look: shows the deck number as text, scales the shadow image uniformly from
 * ShadowScale, and puts one symbol sprite on every piece so the card reads as whole until its
 * pieces separate.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Cards
{
    public class RegularCardVisual : CardVisual
    {
        public RegularCardVisualPiece[] Pieces;
        public Image Shadow;
        public Text DeckNumberText;

        protected RegularCard RegularCard
        {
            get { return (RegularCard) Card; }
        }
        
        /// <summary>
        /// Card is assigned in the base Awake, which runs before this.
        /// </summary>
        void Start()
        {
            RegularCard.DeckNumber.Subscribe(n => DeckNumberText.text = n.ToString()).AddTo(this);
            ShadowScale.Subscribe(SetShadowScale).AddTo(this);
        }
        
        public void SetSymbol(Sprite sprite)
        {
            foreach (RegularCardVisualPiece piece in Pieces)
                piece.Symbol.sprite = sprite;
        }
        
        private void SetShadowScale(float shadowScale)
        {
            Shadow.transform.localScale = Vector3.one * shadowScale;
        }
    }
}
