// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity engine): data common to every UI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
