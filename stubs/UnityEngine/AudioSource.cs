// Stand-in for UnityEngine.AudioSource (Unity engine): playback state of a clip (isPlaying, time, volume...) advanced in real frame time; no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Play starts the clip (nothing without a clip); a non-looping clip stops by itself when its
	/// length has played, a looping one wraps. Time runs unscaled, as audio is not slowed by
	/// Time.timeScale. PlayOneShot clips count towards isPlaying until they end. Disabling stops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private readonly List<float> m_OneShotsLeft = new List<float>();
		private float m_Volume = 1f;
		private bool m_Playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;

		/// <summary>0..1, clamped as in Unity.</summary>
		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		/// <summary>Playback position of the clip in seconds.</summary>
		public float time { get; set; }

		public bool isPlaying { get { return m_Playing || m_OneShotsLeft.Count > 0; } }

		public void Play()
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy)
			{
				return;
			}
			time = 0f;
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
			time = 0f;
			m_OneShotsLeft.Clear();
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy)
			{
				return;
			}
			m_OneShotsLeft.Add(clip.length);
		}

		private void Update()
		{
			float step = Time.unscaledDeltaTime * System.Math.Abs(pitch);
			for (int i = m_OneShotsLeft.Count - 1; i >= 0; i--)
			{
				m_OneShotsLeft[i] -= step;
				if (m_OneShotsLeft[i] <= 0f)
				{
					m_OneShotsLeft.RemoveAt(i);
				}
			}
			if (!m_Playing || clip == null)
			{
				return;
			}
			time += step;
			float length = clip.length;
			if (time >= length)
			{
				if (loop && length > 0f)
				{
					time %= length;
				}
				else
				{
					m_Playing = false;
					time = 0f;
				}
			}
		}

		private void OnDisable()
		{
			Stop();
		}
	}
}
