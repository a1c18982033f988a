// Stand-in for UnityEngine.SpriteRenderer (Unity engine): a renderer's sprite and tint colour.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}
}
