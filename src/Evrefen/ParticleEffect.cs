using UnityEngine;

namespace Evrefen
{
    /// <summary>
    /// Plays and stops a group of particle systems as one effect, e.g. the dust on the home screen.
    /// </summary>
    public class ParticleEffect : MonoBehaviour
    {
        /// <summary>
        /// The particle systems of the effect.
        /// </summary>
        public ParticleSystem[] particleSystems;

        /// <summary>
        /// Starts every particle system of the effect.
        /// </summary>
        public void Play()
        {
            foreach (ParticleSystem system in particleSystems)
            {
                system.Play();
            }
        }

        /// <summary>
        /// Stops every particle system of the effect; particles already out fade away as they do.
        /// </summary>
        public void Stop()
        {
            foreach (ParticleSystem system in particleSystems)
            {
                system.Stop();
            }
        }
    }
}
