using UnityEngine;
using Audio;
using UnityEngine.Audio;

/// <summary>
/// This is a Codebreaker game specific audio
/// This class should store sound effects and music related to Codebreaker Game
/// </summary>
namespace Pages.Minigames.Codebreaker
{
    public class CodebreakerAudioLib : MonoBehaviour
    {
        public AudioFileDetails CodeSuccess;

        public AudioFileDetails[] KeyUp;
        public AudioFileDetails[] KeyDown;

        public AudioFileDetails TypeWriterReturn;
        public AudioFileDetails Heartbeat;
        public AudioFileDetails BackgroundMusic;

        [SerializeField]
        private AudioMixer _audioMixer;

        private const string VolumeOtherExposedTag = "CodebreakerOtherSoundEffectsVolume";
        private const string VolumeHeartBeatExposedTag = "CodebreakerOtherHeartBeatVolume";

        /// <summary>
        /// initial setup
        /// </summary>
        public void Init()
        {
            // Resets sound effects to 0 dB and starts the heartbeat at -30 dB.
            _audioMixer.SetFloat(VolumeOtherExposedTag, 0);
            _audioMixer.SetFloat(VolumeHeartBeatExposedTag, -30);
        }

        /// <summary>
        /// Makes the heartbeat louder as the remaining time gets lower
        /// </summary>
        /// <param name="time"> sould not be bigger than 30 (heartbeat is loud enough then to start hearing it) </param>
        public void MakeOtherSoundEffectQuieter(float time)
        {
            // Between 10 and 30 seconds left the heartbeat rises linearly from -30 to 0 dB; for
            // example 20 seconds gives -15 dB. Outside that range the level is left unchanged.
            if (time < 30 && time > 10)
                _audioMixer.SetFloat(VolumeHeartBeatExposedTag, Mathf.Lerp(-30, 0, 1 - (time - 10) / 20));
        }
    }
}
