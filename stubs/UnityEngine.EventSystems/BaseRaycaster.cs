// Stand-in for UnityEngine.EventSystems.BaseRaycaster (Unity engine): base of the raycasters; gives the event camera.
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
    }
}
