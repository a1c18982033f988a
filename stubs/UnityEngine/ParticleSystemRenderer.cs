// Stand-in for UnityEngine.ParticleSystemRenderer (Unity engine): the renderer of a particle system (sorting only).
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}
}
