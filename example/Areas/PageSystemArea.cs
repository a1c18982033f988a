using Pages;
using PagesSystem;

namespace Example
{
	/// <summary>The home and exit pages' inspector wiring.</summary>
	public static class PageSystemArea
	{
		public static void Register()
		{
			ExitGamePage exit = Scenes.Page<ExitGamePage>();
			Prefabs.Button(exit, "Exit", "OnExitGamePressed");
			Prefabs.Object("Cancel", exit.transform).AddComponent<UnityEngine.UI.Button>().gameObject.AddComponent<GoBackButton>();
		}
	}
}
