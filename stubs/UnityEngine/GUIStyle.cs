// Stand-in for UnityEngine.GUIStyle and UnityEngine.GUIStyleState (Unity engine): text style settings for the debug GUI.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }

		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}
}
