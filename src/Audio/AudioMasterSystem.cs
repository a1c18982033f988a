namespace Audio
{
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;
    using UnityEngine;

    /// <summary>
    /// Plays the game's music and sound effects. One looping music source plays at a time; one-shot
    /// effects share a source; each looping effect gets its own source. The sources live on a
    /// hidden object that survives scene loads. Music and effects can be switched off; the
    /// switches are saved in ObscuredPrefs as "Audio_&lt;mixer parameter&gt;".
    /// </summary>
    public static class AudioMasterSystem
    {
        public const string MusicVolumeParameter = "BackgroundMusicVolume";
        public const string SFXVolumeParameter = "UISoundVolume";

        const float kVolumeOnDecibels = 0f;
        const float kVolumeOffDecibels = -80f;

        static GameObject s_Host;
        static AudioSource s_MusicSource;
        static AudioSource s_EffectsSource;
        static readonly List<SoundEffect> s_LoopingEffects = new List<SoundEffect>();

        /// <summary>
        /// Whether music is heard; saved, true by default.
        /// </summary>
        public static bool MusicOn
        {
            get { return ObscuredPrefs.GetBool(GetSettingKey(MusicVolumeParameter), true); }
            set
            {
                ObscuredPrefs.SetBool(GetSettingKey(MusicVolumeParameter), value);
                ApplyMute();
            }
        }

        /// <summary>
        /// Whether sound effects are heard; saved, true by default.
        /// </summary>
        public static bool SFXOn
        {
            get { return ObscuredPrefs.GetBool(GetSettingKey(SFXVolumeParameter), true); }
            set
            {
                ObscuredPrefs.SetBool(GetSettingKey(SFXVolumeParameter), value);
                ApplyMute();
            }
        }

        /// <summary>
        /// Loops the music. The same music already playing carries on rather than restarting;
        /// null leaves the current music as it is.
        /// </summary>
        public static void PlayBackgroundMusicAudio(AudioFileDetails music)
        {
            if (music == null)
            {
                return;
            }

            EnsureHost();
            if (s_MusicSource.clip == music.clip && s_MusicSource.isPlaying)
            {
                return;
            }

            s_MusicSource.Stop();
            s_MusicSource.clip = music.clip;
            s_MusicSource.volume = music.volume;
            if (music.clip != null)
            {
                s_MusicSource.Play();
            }
        }

        public static void StopPlayingBackgroundMusicSource()
        {
            if (s_Host != null)
            {
                s_MusicSource.Stop();
            }
        }

        /// <summary>
        /// Plays the sound once; null or a sound without a clip plays nothing.
        /// </summary>
        public static void PlayAudioOnce(AudioFileDetails sound)
        {
            if (sound == null || sound.clip == null)
            {
                return;
            }

            EnsureHost();
            s_EffectsSource.PlayOneShot(sound.clip, sound.volume);
        }

        /// <summary>
        /// Plays one of the sounds, picked at random, once.
        /// </summary>
        public static void PlayAudioOnce(AudioFileDetails[] sounds)
        {
            if (sounds == null || sounds.Length == 0)
            {
                return;
            }
            PlayAudioOnce(sounds[Random.Range(0, sounds.Length)]);
        }

        /// <summary>
        /// Starts the sound looping on a source of its own until EndPlayAudio. A handle is returned
        /// even for a missing sound, which then stays silent.
        /// </summary>
        public static SoundEffect BeginPlayAudio(AudioFileDetails sound)
        {
            EnsureHost();
            AudioSource source = s_Host.AddComponent<AudioSource>();
            source.loop = true;
            source.mute = !SFXOn;
            if (sound != null)
            {
                source.clip = sound.clip;
                source.volume = sound.volume;
                if (sound.clip != null)
                {
                    source.Play();
                }
            }

            var effect = new SoundEffect(source);
            s_LoopingEffects.Add(effect);
            return effect;
        }

        public static void EndPlayAudio(SoundEffect effect)
        {
            if (effect == null)
            {
                return;
            }

            s_LoopingEffects.Remove(effect);
            if (effect.AudioSource != null)
            {
                effect.AudioSource.Stop();
                Object.Destroy(effect.AudioSource);
            }
        }

        /// <summary>
        /// Sets an exposed volume of the AudioLibrary's mixer to 0 dB (on) or -80 dB (off).
        /// </summary>
        /// <param name="save">Also saves the switch, as MusicOn or SFXOn do for their
        /// parameters.</param>
        public static void TurnOnOffSound(string exposedMixerParameter, bool on, bool save)
        {
            if (save)
            {
                ObscuredPrefs.SetBool(GetSettingKey(exposedMixerParameter), on);
                ApplyMute();
            }

            AudioLibrary library = Singleton<AudioLibrary>.Instance;
            if (library == null || library.Mixer == null)
            {
                Debug.LogWarningFormat("No audio mixer to set {0}", exposedMixerParameter);
                return;
            }
            library.Mixer.SetFloat(exposedMixerParameter, on ? kVolumeOnDecibels : kVolumeOffDecibels);
        }

        static string GetSettingKey(string exposedMixerParameter)
        {
            return "Audio_" + exposedMixerParameter;
        }

        /// <summary>
        /// Creates the sources on first use and again after their object was destroyed.
        /// </summary>
        static void EnsureHost()
        {
            if (s_Host != null)
            {
                return;
            }

            s_Host = new GameObject("AudioMasterSystem");
            Object.DontDestroyOnLoad(s_Host);
            s_MusicSource = s_Host.AddComponent<AudioSource>();
            s_MusicSource.loop = true;
            s_EffectsSource = s_Host.AddComponent<AudioSource>();
            s_LoopingEffects.Clear();
            ApplyMute();
        }

        static void ApplyMute()
        {
            if (s_Host == null)
            {
                return;
            }

            s_MusicSource.mute = !MusicOn;
            bool effectsMuted = !SFXOn;
            s_EffectsSource.mute = effectsMuted;
            foreach (SoundEffect effect in s_LoopingEffects)
            {
                if (effect.AudioSource != null)
                {
                    effect.AudioSource.mute = effectsMuted;
                }
            }
        }
    }
}
