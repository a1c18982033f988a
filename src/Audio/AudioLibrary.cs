namespace Audio
{
    using UnityEngine;
    using UnityEngine.Audio;

    /// <summary>
    /// Scene object holding the shared menu sounds and the audio mixer whose exposed volumes
    /// AudioMasterSystem switches on and off.
    /// </summary>
    public class AudioLibrary : Singleton<AudioLibrary>
    {
        public AudioFileDetails MenuBackgroundMusic;

        [Tooltip("Mixer exposing the BackgroundMusicVolume and UISoundVolume parameters")]
        public AudioMixer Mixer;

        private void Start()
        {
            // The mixer takes values only once the scene runs, so the saved settings are applied
            // here rather than in Awake.
            AudioMasterSystem.TurnOnOffSound(AudioMasterSystem.MusicVolumeParameter, AudioMasterSystem.MusicOn, false);
            AudioMasterSystem.TurnOnOffSound(AudioMasterSystem.SFXVolumeParameter, AudioMasterSystem.SFXOn, false);
        }
    }
}
