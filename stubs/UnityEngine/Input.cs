// Stand-in for UnityEngine.Input (Unity engine): key, mouse, touch-count and accelerometer state that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly object s_Lock = new object();

		// Keys pressed with PressKey: down for the coming frame.
		private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		private static readonly HashSet<int> s_ButtonsHeld = new HashSet<int>();

		private static Vector3 s_Acceleration;
		private static int s_TouchCount;

		/// <summary>True during the frame after the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			lock (s_Lock)
			{
				return s_KeysDown.Contains(key);
			}
		}

		public static bool GetMouseButton(int button)
		{
			lock (s_Lock)
			{
				return s_ButtonsHeld.Contains(button);
			}
		}

		/// <summary>Device acceleration in g; zero when the host sets none, as with no accelerometer.</summary>
		public static Vector3 acceleration
		{
			get
			{
				lock (s_Lock)
				{
					return s_Acceleration;
				}
			}
		}

		/// <summary>Number of fingers on the screen; stays until the host changes it.</summary>
		public static int touchCount
		{
			get
			{
				lock (s_Lock)
				{
					return s_TouchCount;
				}
			}
		}

		/// <summary>Stand-in only: taps a key; GetKeyDown is true during the next frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			lock (s_Lock)
			{
				s_KeysDown.Add(key);
			}
		}

		/// <summary>Stand-in only: presses or releases a mouse button.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			lock (s_Lock)
			{
				if (down)
				{
					s_ButtonsHeld.Add(button);
				}
				else
				{
					s_ButtonsHeld.Remove(button);
				}
			}
		}

		/// <summary>Stand-in only: sets the accelerometer reading.</summary>
		public static void SetAcceleration(Vector3 value)
		{
			lock (s_Lock)
			{
				s_Acceleration = value;
			}
		}

		/// <summary>Stand-in only: sets how many fingers touch the screen.</summary>
		public static void SetTouchCount(int count)
		{
			lock (s_Lock)
			{
				s_TouchCount = count < 0 ? 0 : count;
			}
		}

		/// <summary>Called by EngineLoop.Step after each frame: tapped keys go up.</summary>
		internal static void EndFrame()
		{
			lock (s_Lock)
			{
				s_KeysDown.Clear();
			}
		}
	}
}
