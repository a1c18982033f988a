/*
 * Keeps this canvas's sorting order equal to the enclosing card's order plus Offest, recomputed
 * whenever either changes, so the card's UI layers stay stacked with the card as it moves through
 * the queue.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;

namespace Pages.Minigames.IntelSort.Cards
{
    [RequireComponent(typeof(Canvas))]
    public class CardCanvasSortingOrderController : MonoBehaviour
    {
        public IntReactiveProperty Offest = new IntReactiveProperty();

        void Start()
        {
            CardOrderController cardOrderController = GetComponentInParent<CardOrderController>();
            Canvas canvas = GetComponent<Canvas>();

            cardOrderController.Order
                .CombineLatest(Offest, (cardOrder, offset) => cardOrder + offset)
                .Subscribe(order => canvas.sortingOrder = order)
                .AddTo(this);
        }
    }
}
