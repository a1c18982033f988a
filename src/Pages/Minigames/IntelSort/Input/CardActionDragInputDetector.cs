/*
 * Turns pointer input on this UI element into card sorting. A press inside PickupArea picks up the
 * queue's front card if the minigame is Playing and that card has no result yet. Dragging moves
 * the card in world space, and releasing resolves it by where it lands. _draggedCard is the state
 * shared by the three handlers, and each step checks that the card is still the queue front.
 */
using Pages.Minigames.IntelSort.Cards;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pages.Minigames.IntelSort.Input
{
    public class CardActionDragInputDetector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public CardsQueue CardsQueue;
        public RectTransform PickupArea;
        public RectTransform LeftAcceptArea;
        public RectTransform RightAcceptArea;
        public RectTransform BombAcceptArea;

        public float BombAcceptRange;

        private Card _draggedCard;
        private RectTransform _rectTransform;
        private Camera _mainCamera;
        
        private Vector2 _bombCardStartDragPosition;

        private void Start()
        {
            _rectTransform = GetComponent<RectTransform>();
            _mainCamera = Camera.main;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            GrabDraggedCard(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            UpdateDraggedCardPosition(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            DropDraggedCard(eventData);
        }

        private void GrabDraggedCard(PointerEventData eventData)
        {
            if (_draggedCard != null || IntelSortMinigame.CurrentMinigameState != MinigameState.Playing)
                return;
            
            Vector2 clampedMousePosition = ClampMousePosition(eventData.position);
            if (!IsScreenPointWithinArea(PickupArea, clampedMousePosition))
                return;

            // An empty queue, or a card that already has a result, cannot be picked up.
            if (CardsQueue.Peek.Value == null || CardsQueue.Peek.Value.Result.Value != CardResult.None)
                return;

            _draggedCard = CardsQueue.Peek.Value;
            
            _draggedCard.IsDragged.Value = true;
            
            // Recorded for every card but read only for bombs, as the origin of the defuse
            // distance.
            _bombCardStartDragPosition = ScreenToWorldPoint(clampedMousePosition);
            
            // Snaps the card to the pointer on press rather than on the first drag event.
            UpdateDraggedCardPosition(eventData);
        }

        private void DropDraggedCard(PointerEventData eventData)
        {
            if (_draggedCard == null)
                return;
            
            // If the front card changed mid-drag, no action is taken, but the old card is still
            // released below.
            if (IsDraggedCardValid())
            {
                Vector2 clampedMousePosition = ClampMousePosition(eventData.position);
                
                if (_draggedCard is RegularCard)
                {
                   
                    // Releasing outside both areas applies no action, so the card just drops back.
                    if (IsScreenPointWithinArea(LeftAcceptArea, clampedMousePosition))
                        ((RegularCard) _draggedCard).AcceptAction(RegularCardAction.DragLeft);
                    
                    if (IsScreenPointWithinArea(RightAcceptArea, clampedMousePosition))
                        ((RegularCard) _draggedCard).AcceptAction(RegularCardAction.DragRight);

                }
                else if (_draggedCard is BombCard)
                {
                    float distance = Vector2.Distance(_bombCardStartDragPosition, ScreenToWorldPoint(clampedMousePosition));
                    
                   
                    // Defusing needs both the bomb area and enough travel. With BombAcceptRange 2,
                    // a bomb grabbed at (0,0) and released inside the area at (1.5,0) is only 1.5
                    // away, so it detonates. Releasing anywhere outside the area also detonates.
                    if (IsScreenPointWithinArea(BombAcceptArea, clampedMousePosition) && distance >= BombAcceptRange)
                        ((BombCard) _draggedCard).Defuse();
                    else
                        ((BombCard) _draggedCard).Detonate();
                }
            }

            // Cleared on every release so the next press can pick up a card.
            _draggedCard.IsDragged.Value = false;
            _draggedCard = null;
        }

        private void UpdateDraggedCardPosition(PointerEventData eventData)
        {
            if (!IsDraggedCardValid())
                return;

            Vector2 mousePosition = eventData.position;
            mousePosition = ClampMousePosition(mousePosition);
            mousePosition = ScreenToWorldPoint(mousePosition);
           
            _draggedCard.DragPosition.Value = mousePosition;

            if (_draggedCard is BombCard)
            {
                // Same clamped position as drop, so the preview matches what a release would do.
                float distance = Vector2.Distance(_bombCardStartDragPosition, mousePosition);

                if (IsScreenPointWithinArea(BombAcceptArea, ClampMousePosition(eventData.position)) && distance >= BombAcceptRange)
                    ((BombCard) _draggedCard).SetWillDiffuseIfReleased(true);
                else
                    ((BombCard) _draggedCard).SetWillDiffuseIfReleased(false);
            }
        }

     

        private bool IsDraggedCardValid()
        {
            // Compares against the live front, so a card removed from the queue stops following
            // the pointer.
            return _draggedCard != null && _draggedCard == GetDraggableCard();
        }

        private Card GetDraggableCard()
        {
            return CardsQueue.Peek.Value;
        }

        private bool IsScreenPointWithinArea(RectTransform area, Vector2 screenPoint)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(area, screenPoint, _mainCamera);
        }
        
        /// <summary>
        /// Screen points are placed 90 units in front of the camera before conversion, and only x
        /// and y are kept.
        /// </summary>
        private Vector2 ScreenToWorldPoint(Vector2 screenPoint)
        {
            Vector3 tempPos = screenPoint;
            tempPos.z = 90;
            return _mainCamera.ScreenToWorldPoint(tempPos);
        }
        
        private Vector2 ScreenToRectPoint(Vector2 screenPoint)
        {
            Vector2 result;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, screenPoint, _mainCamera, out result);
            return result;
        }

        private Vector2 ClampMousePosition(Vector2 mousePosition)
        {
            // A pointer beyond the window edge counts as being on the edge; for example, an x of
            // -30 becomes 0.
            mousePosition.x = Mathf.Clamp(mousePosition.x, 0, Screen.width);
            mousePosition.y = Mathf.Clamp(mousePosition.y, 0, Screen.height);

            return mousePosition;
        }
    }
}
