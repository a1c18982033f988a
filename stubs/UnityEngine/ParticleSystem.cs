// Stand-in for UnityEngine.ParticleSystem (Unity engine): play/pause/stop state and the emission switch; no particles are simulated.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool m_EmissionEnabled = true;

		public bool isPlaying { get; private set; }

		/// <summary>A handle on this system's emission settings: changing a copy changes the system, as in Unity.</summary>
		public EmissionModule emission { get { return new EmissionModule(this); } }

		/// <summary>Plays this system and, by default, the particle systems below it.</summary>
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.isPlaying = true;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.isPlaying = false;
			}
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled
			{
				get { return m_System.m_EmissionEnabled; }
				set { m_System.m_EmissionEnabled = value; }
			}
		}
	}
}
