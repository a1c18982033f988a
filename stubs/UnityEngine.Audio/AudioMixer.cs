// Stand-in for UnityEngine.Audio.AudioMixer (Unity engine): exposed mixer parameters, stored by name; no audio is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> m_Exposed = new Dictionary<string, float>();

		/// <summary>Sets an exposed parameter (e.g. a volume in dB); every name is taken as exposed.</summary>
		public bool SetFloat(string name, float value)
		{
			m_Exposed[name] = value;
			return true;
		}

		/// <summary>The parameter's last set value; false (and 0) when it was never set.</summary>
		public bool GetFloat(string name, out float value)
		{
			return m_Exposed.TryGetValue(name, out value);
		}
	}
}
