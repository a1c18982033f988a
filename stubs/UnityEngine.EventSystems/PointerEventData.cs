// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): one pointer's press, move and drag state.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            button = InputButton.Left;
        }

        public int pointerId { get; set; }
        public InputButton button { get; set; }

        /// <summary>Current screen position of the pointer.</summary>
        public Vector2 position { get; set; }
        /// <summary>Movement since the last event.</summary>
        public Vector2 delta { get; set; }
        /// <summary>Screen position of the press.</summary>
        public Vector2 pressPosition { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }

        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }

        /// <summary>The camera of the raycaster that the press hit (null for an overlay canvas).</summary>
        public Camera pressEventCamera
        {
            get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; }
        }
    }
}
