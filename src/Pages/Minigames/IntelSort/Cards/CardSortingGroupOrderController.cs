/*
 * Does the same job as the canvas controller, but for a SortingGroup: its sortingOrder follows the
 * parent card's order plus Offest, recomputed whenever either changes. Queue slots are ten apart,
 * so offsets from 0 to 9 keep these layers inside their own card's band.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;

namespace Pages.Minigames.IntelSort.Cards
{
    [RequireComponent(typeof(SortingGroup))]
    public class CardSortingGroupOrderController : MonoBehaviour
    {
        public IntReactiveProperty Offest = new IntReactiveProperty();

        void Start()
        {
            CardOrderController cardOrderController = GetComponentInParent<CardOrderController>();
            SortingGroup sortingGroup = GetComponent<SortingGroup>();

            cardOrderController.Order
                .CombineLatest(Offest, (cardOrder, offset) => cardOrder + offset)
                .Subscribe(order => sortingGroup.sortingOrder = order)
                .AddTo(this);
        }
    }
}
