// Stand-in for UnityEngine.GUILayout (Unity engine): auto-laid-out debug widgets; nothing is shown and no button is ever clicked.
namespace UnityEngine
{
	public static class GUILayout
	{
		/// <summary>True in the frame a player clicks it; there is no immediate-mode input here, so false.</summary>
		public static bool Button(string text)
		{
			return false;
		}
	}
}
