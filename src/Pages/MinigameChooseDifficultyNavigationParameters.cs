/*
 * Carries the Minigame prefab to the difficulty-choice page; the parameterless constructor leaves
 * MinigamePrefab null for the caller to set.
 */
using PagesSystem;
using Pages.Minigames;

namespace Pages
{
	public class MinigameChooseDifficultyNavigationParameters : NavigationParameters
	{
		public Minigame MinigamePrefab;

		public MinigameChooseDifficultyNavigationParameters() {}
		public MinigameChooseDifficultyNavigationParameters(Minigame minigamePrefab)
		{
			MinigamePrefab = minigamePrefab;
		}
	}
}
