// Stand-in for UnityEngine.Input (Unity engine): key, mouse, touch-count and accelerometer state that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly object s_Lock = new object();

		// Keys pressed with PressKey: down (and held) for the coming frame, up in the frame after.
		private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

		private static readonly HashSet<int> s_ButtonsHeld = new HashSet<int>();
		private static readonly HashSet<int> s_ButtonsDown = new HashSet<int>();
		private static readonly HashSet<int> s_ButtonsUp = new HashSet<int>();

		private static Vector3 s_MousePosition;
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

		/// <summary>True while the key is held; a PressKey tap is held for one frame.</summary>
		public static bool GetKey(KeyCode key)
		{
			lock (s_Lock)
			{
				return s_KeysDown.Contains(key);
			}
		}

		/// <summary>True during the frame in which the key was released.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			lock (s_Lock)
			{
				return s_KeysUp.Contains(key);
			}
		}

		public static bool GetMouseButton(int button)
		{
			lock (s_Lock)
			{
				return s_ButtonsHeld.Contains(button);
			}
		}

		public static bool GetMouseButtonDown(int button)
		{
			lock (s_Lock)
			{
				return s_ButtonsDown.Contains(button);
			}
		}

		public static bool GetMouseButtonUp(int button)
		{
			lock (s_Lock)
			{
				return s_ButtonsUp.Contains(button);
			}
		}

		/// <summary>Pointer position in screen pixels (origin bottom left).</summary>
		public static Vector3 mousePosition
		{
			get
			{
				lock (s_Lock)
				{
					return s_MousePosition;
				}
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

		/// <summary>Stand-in only: taps a key; GetKeyDown and GetKey are true during the next frame only, GetKeyUp the frame after.</summary>
		public static void PressKey(KeyCode key)
		{
			lock (s_Lock)
			{
				s_KeysDown.Add(key);
			}
		}

		/// <summary>Stand-in only: presses or releases a mouse button; Down/Up read true for the next frame.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			lock (s_Lock)
			{
				if (down && s_ButtonsHeld.Add(button))
				{
					s_ButtonsDown.Add(button);
				}
				else if (!down && s_ButtonsHeld.Remove(button))
				{
					s_ButtonsUp.Add(button);
				}
			}
		}

		/// <summary>Stand-in only: moves the pointer (screen pixels).</summary>
		public static void SetMousePosition(Vector3 position)
		{
			lock (s_Lock)
			{
				s_MousePosition = position;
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

		/// <summary>Called by EngineLoop.Step after each frame: tapped keys go up, one-frame states clear.</summary>
		internal static void EndFrame()
		{
			lock (s_Lock)
			{
				s_KeysUp.Clear();
				s_KeysUp.UnionWith(s_KeysDown);
				s_KeysDown.Clear();
				s_ButtonsDown.Clear();
				s_ButtonsUp.Clear();
			}
		}
	}
}
