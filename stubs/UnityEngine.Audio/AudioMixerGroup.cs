// Stand-in for UnityEngine.Audio.AudioMixerGroup (Unity engine): a mixer channel that AudioSources route into.
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}
}
