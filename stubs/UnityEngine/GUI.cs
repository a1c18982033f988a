// Stand-in for UnityEngine.GUI (Unity engine): immediate-mode debug widgets; nothing is shown and no button is ever clicked.
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		/// <summary>True in the frame a player clicks it; there is no immediate-mode input here, so false.</summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}
}
