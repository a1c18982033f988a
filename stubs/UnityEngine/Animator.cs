// Stand-in for UnityEngine.Animator (Unity engine): keeps the parameters and the requested state the code sets; no clips play.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private readonly HashSet<string> m_Triggers = new HashSet<string>();

		public float speed { get; set; } = 1f;

		/// <summary>Stand-in only: the state last asked for with Play ("" before any).</summary>
		public string currentStateName { get; private set; } = string.Empty;

		public void SetBool(string name, bool value) { m_Bools[name] = value; }

		/// <summary>A bool parameter, or whether a trigger is set.</summary>
		public bool GetBool(string name)
		{
			bool value;
			return m_Bools.TryGetValue(name, out value) ? value : m_Triggers.Contains(name);
		}

		public void SetInteger(string name, int value) { m_Ints[name] = value; }

		public int GetInteger(string name)
		{
			int value;
			return m_Ints.TryGetValue(name, out value) ? value : 0;
		}

		public void SetFloat(string name, float value) { m_Floats[name] = value; }

		public float GetFloat(string name)
		{
			float value;
			return m_Floats.TryGetValue(name, out value) ? value : 0f;
		}

		/// <summary>Sets a trigger; with no state machine to consume it, it stays set until ResetTrigger.</summary>
		public void SetTrigger(string name) { m_Triggers.Add(name); }

		public void ResetTrigger(string name) { m_Triggers.Remove(name); }

		public void Play(string stateName) { currentStateName = stateName; }
	}
}
