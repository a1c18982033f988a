// Stand-in for UnityEngine.SpriteRenderer (Unity engine): a renderer that draws nothing; it keeps its sorting layer.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
	}
}
