// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine and the scheduler that resumes it on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Yields: null (next frame), WaitForSeconds (scaled time), WaitForEndOfFrame, a Coroutine (resumes as
	/// soon as it ends), a nested IEnumerator (runs at once, in place), CustomYieldInstruction (WaitUntil,
	/// WaitForSecondsRealtime: an IEnumerator checked once a frame), AsyncOperation (until isDone).
	/// Anything else waits one frame.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		private enum Wait { None, NextFrame, Seconds, EndOfFrame, Coroutine, Async }

		// All running coroutines, in start order.
		private static readonly List<Coroutine> s_Running = new List<Coroutine>();
		private static int s_EndOfFramePasses;

		internal readonly MonoBehaviour m_Owner;
		private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		private List<Coroutine> m_Waiters;
		private bool m_Done;

		private Wait m_Wait;
		private int m_WaitFrame;
		private double m_WaitUntil;
		private object m_WaitOn;
		private int m_EndOfFrameTicket;

		private Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			owner.m_Coroutines.Add(coroutine);
			s_Running.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		/// <summary>Runs the routine until it waits or ends.</summary>
		private void Advance()
		{
			m_Wait = Wait.None;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish();
					return;
				}
				if (m_Done)
				{
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
					{
						Finish();
						return;
					}
					continue;
				}
				if (WaitFor(top.Current))
				{
					return;
				}
			}
		}

		/// <summary>Sets up the wait for a yielded value; false when the routine goes on at once.</summary>
		private bool WaitFor(object yielded)
		{
			m_Wait = Wait.NextFrame;
			m_WaitOn = null;
			if (yielded is WaitForSeconds)
			{
				m_Wait = Wait.Seconds;
				m_WaitUntil = Time.s_Time + ((WaitForSeconds)yielded).m_Seconds;
			}
			else if (yielded is WaitForEndOfFrame)
			{
				m_Wait = Wait.EndOfFrame;
				m_EndOfFrameTicket = s_EndOfFramePasses;
			}
			else if (yielded is Coroutine)
			{
				var other = (Coroutine)yielded;
				if (other.m_Done || other == this)
				{
					m_Wait = Wait.None;
					return false;
				}
				m_Wait = Wait.Coroutine;
				m_WaitOn = other;
				if (other.m_Waiters == null)
				{
					other.m_Waiters = new List<Coroutine>();
				}
				other.m_Waiters.Add(this);
			}
			else if (yielded is IEnumerator)
			{
				m_Wait = Wait.None;
				m_Stack.Push((IEnumerator)yielded);
				return false;
			}
			else if (yielded is AsyncOperation)
			{
				if (((AsyncOperation)yielded).isDone)
				{
					m_Wait = Wait.None;
					return false;
				}
				m_Wait = Wait.Async;
				m_WaitOn = yielded;
			}
			m_WaitFrame = Time.frameCount;
			return true;
		}

		private bool ReadyAfterUpdate()
		{
			if (m_Done || m_WaitFrame >= Time.frameCount)
			{
				return false;
			}
			switch (m_Wait)
			{
				case Wait.NextFrame:
					return true;
				case Wait.Seconds:
					return Time.s_Time >= m_WaitUntil;
				case Wait.Async:
					return ((AsyncOperation)m_WaitOn).isDone;
				default:
					return false;
			}
		}

		/// <summary>Frame loop, after Update: resumes the coroutines whose wait is over.</summary>
		internal static void ResumeAfterUpdate()
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.ReadyAfterUpdate())
				{
					c.Advance();
				}
			}
		}

		/// <summary>Frame loop, end of frame: resumes the WaitForEndOfFrame yields made before this pass.</summary>
		internal static void ResumeAtEndOfFrame()
		{
			int ticket = s_EndOfFramePasses++;
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (!c.m_Done && c.m_Wait == Wait.EndOfFrame && c.m_EndOfFrameTicket <= ticket)
				{
					c.Advance();
				}
			}
		}

		internal void Stop()
		{
			if (!m_Done)
			{
				Finish();
			}
		}

		/// <summary>Stops every coroutine of the behaviour (its object went inactive or was destroyed).</summary>
		internal static void StopAll(MonoBehaviour owner)
		{
			Coroutine[] all = owner.m_Coroutines.ToArray();
			foreach (Coroutine c in all)
			{
				c.m_Done = true;
			}
			foreach (Coroutine c in all)
			{
				c.Finish();
			}
		}

		/// <summary>Forgets every coroutine (EngineLoop.Reset).</summary>
		internal static void Clear()
		{
			foreach (Coroutine c in s_Running)
			{
				c.m_Done = true;
				c.m_Owner.m_Coroutines.Clear();
			}
			s_Running.Clear();
		}

		/// <summary>Ends the coroutine; coroutines waiting on it go on at once.</summary>
		private void Finish()
		{
			m_Done = true;
			m_Stack.Clear();
			s_Running.Remove(this);
			m_Owner.m_Coroutines.Remove(this);
			List<Coroutine> waiters = m_Waiters;
			m_Waiters = null;
			if (waiters == null)
			{
				return;
			}
			foreach (Coroutine w in waiters)
			{
				if (!w.m_Done && w.m_Wait == Wait.Coroutine && ReferenceEquals(w.m_WaitOn, this) && w.m_Owner.gameObject.activeInHierarchy)
				{
					w.Advance();
				}
			}
		}
	}
}
