// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity engine): what a pointer is over.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public BaseRaycaster module;
        public Vector2 screenPosition;
    }
}
