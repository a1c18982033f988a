// Stand-in for UnityEngine.Renderer (Unity engine): the drawing component's enabled flag and sorting (layer and order); nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public int sortingLayerID { get; set; }
	}
}
