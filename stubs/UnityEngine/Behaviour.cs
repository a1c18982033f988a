// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		/// <summary>Setting it runs OnEnable/OnDisable when the object is active; coroutines keep running.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				EngineLifecycle.Refresh(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Live; } }
	}
}
