/*
 * Lets the player drag a bar's marker. Each drag event maps the pointer into the bar's local space
 * and moves the marker by the gap between the pointer's x and the marker's x, as a player move.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pages.Minigames.Transmission
{
    public class RadioMarker : MonoBehaviour, IDragHandler
    {
        public RegulatorBar Bar;

        public void OnDrag (PointerEventData eventData)
        {
            Vector2 localPoint;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Bar.transform as RectTransform, eventData.position, eventData.pressEventCamera, out localPoint))
            {
                Bar.MoveMarker(localPoint.x - Bar.Marker.transform.localPosition.x, true);
            }
        } 

    }
}
