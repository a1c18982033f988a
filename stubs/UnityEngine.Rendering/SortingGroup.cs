// Stand-in for UnityEngine.Rendering.SortingGroup (Unity engine): sorting layer and order shared by the renderers below it.
namespace UnityEngine.Rendering
{
	public sealed class SortingGroup : Behaviour
	{
		public int sortingLayerID { get; set; }

		public int sortingOrder { get; set; }
	}
}
