// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity engine): what a pointer is over.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public Vector2 screenPosition;

        public bool isValid
        {
            get { return module != null && gameObject != null; }
        }

        public void Clear()
        {
            gameObject = null;
            module = null;
            screenPosition = Vector2.zero;
        }
    }
}
