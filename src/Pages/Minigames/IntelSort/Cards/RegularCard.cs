/*
 * Card that must be dragged one way; it records whether the player's drag matched the required
 * direction.
 */
using System;
using UniRx;

namespace Pages.Minigames.IntelSort.Cards
{
    public class RegularCard : Card
    {
        [NonSerialized]
        public RegularCardAction RequiredAction;
        
        public readonly ReactiveProperty<int> DeckNumber = new ReactiveProperty<int>();

        public IReadOnlyReactiveProperty<bool> CanAcceptAction
        {
            get { return CanSetResult; }
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Only acts while the base allows a result: DragLeft on a DragLeft card gives Success, and
        /// any other action gives Failure.
        /// </summary>
        public void AcceptAction(RegularCardAction action)
        {
            if (CanAcceptAction.Value)
                SetResult(RequiredAction == action ? CardResult.Success : CardResult.Failure);
        }
    }
}
