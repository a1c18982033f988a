using PagesSystem;
using Pages.Minigames;

namespace Pages
{
	/// <summary>
	/// Both fields are filled after construction by the caller.
	/// </summary>
	public class MinigameResultPageNavigationParameters : NavigationParameters
	{
		public Minigame  MinigamePrefab;
		public MinigameResult   Result;
		/// <summary>
		/// The difficulty played; the prefab's own _difficulty is never set.
		/// </summary>
		public MinigameDifficulty MinigameDifficulty;

		public MinigameResultPageNavigationParameters() {}
	}
}
