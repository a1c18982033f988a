/*
 * Carries the Minigame prefab and the difficulty needed to start a minigame page.
 */
using PagesSystem;
using Pages.Minigames;

namespace Pages
{
	public class MinigamePageNavigationParameters : NavigationParameters
	{
		public Minigame MinigamePrefab;
		public MinigameDifficulty MinigameDifficulty;

		/// <summary>
		/// Defaults to true for both constructors, so a caller must clear it explicitly.
		/// </summary>
		public bool RequireCountdownLoad = true;

		public MinigamePageNavigationParameters() {}
		public MinigamePageNavigationParameters(Minigame minigamePrefab, MinigameDifficulty minigameDifficulty )
		{
			MinigamePrefab = minigamePrefab;
			MinigameDifficulty = minigameDifficulty;
		}
	}
}
