// Stand-in for UnityEngine.GUI (Unity engine): immediate-mode debug widgets; nothing is drawn, but what
// the last frame drew is kept, and the host can press a button by its caption.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		private static readonly object s_Lock = new object();
		private static readonly List<string> s_Drawn = new List<string>();
		private static readonly HashSet<string> s_Pressed = new HashSet<string>();
		private static int s_DrawnFrame = -1;
		private static int s_PressedFrame = -1;

		/// <summary>Stand-in only: the labels and button captions (in brackets) drawn in the last frame.</summary>
		public static List<string> Drawn
		{
			get
			{
				lock (s_Lock)
				{
					return s_DrawnFrame == Time.frameCount ? new List<string>(s_Drawn) : new List<string>();
				}
			}
		}

		/// <summary>Stand-in only: the button with this caption is clicked when it is drawn in the next frame.</summary>
		public static void Press(string text)
		{
			lock (s_Lock)
			{
				if (s_PressedFrame != Time.frameCount)
				{
					s_Pressed.Clear();
					s_PressedFrame = Time.frameCount;
				}
				s_Pressed.Add(text);
			}
		}

		public static void Label(Rect position, string text)
		{
			Record(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record(text);
		}

		/// <summary>True in the frame after the host pressed it (Press).</summary>
		public static bool Button(Rect position, string text)
		{
			Record("[" + text + "]");
			lock (s_Lock)
			{
				return Time.frameCount == s_PressedFrame + 1 && s_Pressed.Remove(text);
			}
		}

		private static void Record(string text)
		{
			lock (s_Lock)
			{
				if (s_DrawnFrame != Time.frameCount)
				{
					s_Drawn.Clear();
					s_DrawnFrame = Time.frameCount;
				}
				s_Drawn.Add(text);
			}
		}
	}
}
