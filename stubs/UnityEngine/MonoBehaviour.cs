// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script base with coroutines; messages are sent by EngineLifecycle.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Running coroutines of this behaviour, in start order.
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		/// <summary>Runs the routine at once up to its first yield; the rest runs on the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this)
			{
				routine.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
			{
				c.Stop();
			}
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
