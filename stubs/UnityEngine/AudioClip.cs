// Stand-in for UnityEngine.AudioClip (Unity engine): a sound's name and length (no samples are kept).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private AudioClip()
		{
		}

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		/// <summary>Length in seconds.</summary>
		public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples < 0 || channels <= 0 || frequency <= 0)
			{
				throw new ArgumentException("AudioClip.Create needs lengthSamples >= 0, channels > 0 and frequency > 0");
			}
			var clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}

		/// <summary>Stand-in only: a silent mono clip of the given length in seconds (44.1 kHz).</summary>
		public static AudioClip Create(string name, float lengthSeconds)
		{
			return Create(name, (int)Math.Round(Math.Max(0f, lengthSeconds) * 44100f), 1, 44100, false);
		}
	}
}
