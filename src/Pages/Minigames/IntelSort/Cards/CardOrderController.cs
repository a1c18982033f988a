/*
 * Derives a card's base sorting order from its queue slot: 490 minus ten per position, so position
 * 0 gets 490 and position 2 gets 470. A finished card moves to 500, above every queued card.
 */
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort.Cards
{
    public class CardOrderController : MonoBehaviour
    {
        public IReadOnlyReactiveProperty<int> Order
        {
            get { return _order; }
        }

        private readonly ReactiveProperty<int> _order = new ReactiveProperty<int>();

        void Start()
        {
            Card card = GetComponent<Card>();
            
            card.QueuePosition
                .CombineLatest(card.IsFinished, (queuePos, isFinished) => isFinished ? 500 : (490 - (queuePos * 10)))
                .Subscribe(order => _order.Value = order)
                .AddTo(this);
        }
    }
}
