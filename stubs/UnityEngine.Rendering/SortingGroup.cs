// Stand-in for UnityEngine.Rendering.SortingGroup (Unity engine): sorting layer and order shared by the renderers below it.
namespace UnityEngine.Rendering
{
	public sealed class SortingGroup : Behaviour
	{
		public int sortingLayerID { get; set; }

		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(sortingLayerID); }
			set { sortingLayerID = SortingLayer.NameToID(value); }
		}

		public int sortingOrder { get; set; }
	}
}
