namespace Audio
{
    using UnityEngine;

    /// <summary>
    /// Handle of a looping sound started by AudioMasterSystem.BeginPlayAudio; pass it to
    /// EndPlayAudio to stop it.
    /// </summary>
    public class SoundEffect
    {
        /// <summary>
        /// The source playing this sound, e.g. to change its volume while it plays.
        /// </summary>
        public AudioSource AudioSource { get; private set; }

        public SoundEffect(AudioSource audioSource)
        {
            AudioSource = audioSource;
        }
    }
}
