// Stand-in for UnityEngine.UI.RectMask2D (Unity engine): clips children to its rectangle; nothing is drawn, so only enabled matters.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour
    {
    }
}
