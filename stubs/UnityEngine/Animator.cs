// Stand-in for UnityEngine.Animator (Unity engine): keeps the bool parameters and triggers the code sets; no clips play.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private readonly HashSet<string> m_Triggers = new HashSet<string>();

		public void SetBool(string name, bool value) { m_Bools[name] = value; }

		/// <summary>A bool parameter, or whether a trigger is set.</summary>
		public bool GetBool(string name)
		{
			bool value;
			return m_Bools.TryGetValue(name, out value) ? value : m_Triggers.Contains(name);
		}

		/// <summary>Sets a trigger; with no state machine to consume it, it stays set.</summary>
		public void SetTrigger(string name) { m_Triggers.Add(name); }
	}
}
