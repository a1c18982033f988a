/*
 * Ordered list of the cards waiting to be sorted, with index 0 as the front. Any add, remove or
 * IsActive change renumbers every card's QueuePosition, copies IsActive to each card and
 * republishes the front card as Peek, or null when the queue is empty.
 */
using Pages.Minigames.IntelSort.Cards;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort
{
    public class CardsQueue : MonoBehaviour
    {
        public IReadOnlyReactiveCollection<Card> Cards
        {
            get { return _cards; }
        }
        
        public IReadOnlyReactiveProperty<Card> Peek
        {
            get { return _peek; }
        }
        
        public BoolReactiveProperty IsActive = new BoolReactiveProperty();

        private readonly ReactiveCollection<Card> _cards = new ReactiveCollection<Card>();
        private readonly ReactiveProperty<Card> _peek = new ReactiveProperty<Card>();

        void Awake()
        {
            _cards.ObserveAdd()
                .Subscribe(_ => UpdateCards())
                .AddTo(this);
            
            _cards.ObserveRemove()
                .Subscribe(_ => UpdateCards())
                .AddTo(this);

            IsActive.Subscribe(_ => UpdateCards())
                .AddTo(this);
        }
        
        private void UpdateCards()
        {
            _peek.Value = _cards.Count > 0 ? _cards[0] : null;

            for (int i = 0; i < _cards.Count; i++)
            {
                _cards[i].QueuePosition.Value = i;
                _cards[i].IsActive.Value = IsActive.Value;
            }
        }

        public void Enqueue(Card card)
        {
            _cards.Add(card);
            // worldPositionStays false keeps the card's prefab local layout under the queue.
            card.transform.SetParent(transform, false);
            // The card leaves the queue as soon as its IsFinished turns true; the subscription is
            // tied to the card, so it ends when the card is destroyed.
            card.IsFinished.Where(isFinished => isFinished == true).Subscribe(_ => _cards.Remove(card)).AddTo(card);
        }
    }
}
