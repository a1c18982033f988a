// Stand-in for UnityEngine.UI.LayoutRebuilder (Unity engine): forced layout rebuilds; the stand-in lays nothing out.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        /// <summary>Layout groups do not position children in the stand-in, so there is nothing to rebuild.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
