// Stand-in for UnityEngine.GUILayout (Unity engine): auto-laid-out debug widgets, drawn and clicked as GUI's are.
namespace UnityEngine
{
	public static class GUILayout
	{
		/// <summary>True in the frame after the host pressed a button with this caption (see GUI.Button).</summary>
		public static bool Button(string text)
		{
			return GUI.Button(new Rect(0f, 0f, 0f, 0f), text);
		}
	}
}
