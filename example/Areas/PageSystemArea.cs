using Pages;
using PagesSystem;
using UnityEngine;

namespace Example
{
	/// <summary>The home page's overlay and dust, and the exit page's inspector wiring.</summary>
	public static class PageSystemArea
	{
		public static void Register()
		{
			InitialPage home = Scenes.Page<InitialPage>();
			home.Overlay.gameObject.SetActive(false);
			// The dust plays on awake, as a particle system does by default.
			ParticleSystem dust = Prefabs.Object("Dust", home.dustParticles.transform).AddComponent<ParticleSystem>();
			dust.Play();
			home.dustParticles.particleSystems = new[] { dust };

			ExitGamePage exit = Scenes.Page<ExitGamePage>();
			Prefabs.Button(exit, "Exit", "OnExitGamePressed");
			Prefabs.Object("Cancel", exit.transform).AddComponent<UnityEngine.UI.Button>().gameObject.AddComponent<GoBackButton>();
		}
	}
}
