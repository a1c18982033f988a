/*
 * Carries the chosen Minigame to a page where the player picks a difficulty; the constructor sets
 * it once.
 */
using PagesSystem;
using Pages.Minigames;

namespace Pages
{
	public class ChooseDifficultySubPageNavigationParameters : NavigationParameters
	{
		public Minigame minigame;

		public ChooseDifficultySubPageNavigationParameters(Minigame minigame)
		{
			this.minigame = minigame;
		}
	}
}
