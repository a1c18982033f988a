// Stand-in for UnityEngine.Canvas (Unity engine): the UI root's render mode, camera and sorting; nothing is drawn.

namespace UnityEngine
{
    /// <summary>
    /// Unity also has WorldSpace = 2; this stub has only the two screen-space modes.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private static Material s_DefaultCanvasMaterial;

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        public static Material GetDefaultCanvasMaterial()
        {
            if (s_DefaultCanvasMaterial == null)
                s_DefaultCanvasMaterial = new Material(Shader.Find("UI/Default"));
            return s_DefaultCanvasMaterial;
        }
    }
}
