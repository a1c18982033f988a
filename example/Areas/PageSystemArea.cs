using Pages;
using PagesSystem;
using UnityEngine;
using UnityEngine.Rendering;

namespace Example
{
	/// <summary>
	/// The home page's overlay and dust, the exit page's inspector wiring, and the blur test page's
	/// own canvas, sprite and sorting group, which follow the page's sorting layer, with its backdrop
	/// offset by the page's place on screen.
	/// </summary>
	public static class PageSystemArea
	{
		public static void Register()
		{
			InitialPage home = Scenes.Page<InitialPage>();
			home.Overlay.gameObject.SetActive(false);
			// The dust plays on awake, as a particle system does by default.
			GameObject dust = Prefabs.Object("Dust", home.dustParticles.transform);
			ParticleSystem particles = dust.AddComponent<ParticleSystem>();
			particles.Play();
			dust.AddComponent<PageParticleSystemLayerController>();
			home.dustParticles.particleSystems = new[] { particles };

			ExitGamePage exit = Scenes.Page<ExitGamePage>();
			Prefabs.Button(exit, "Exit", "OnExitGamePressed");
			Prefabs.Object("Cancel", exit.transform).AddComponent<UnityEngine.UI.Button>().gameObject.AddComponent<GoBackButton>();

			BlurTestPage blur = Scenes.Page<BlurTestPage>();
			blur.gameObject.AddComponent<PageCanvasSortingLayerController>();
			blur.background.gameObject.AddComponent<UIPageOffset>();
			Prefabs.Object("Frame", blur.transform).AddComponent<PageSpriteRendererLayerController>();
			Prefabs.Object("Stamp", blur.transform).AddComponent<PageSortingGroupLayerController>();
		}
	}
}
