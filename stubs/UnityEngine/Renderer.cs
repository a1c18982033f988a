// Stand-in for UnityEngine.Renderer (Unity engine): the drawing component's enabled flag and sorting (layer and order); nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		public int sortingLayerID { get; set; }

		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(sortingLayerID); }
			set { sortingLayerID = SortingLayer.NameToID(value); }
		}

		public int sortingOrder { get; set; }
	}
}
