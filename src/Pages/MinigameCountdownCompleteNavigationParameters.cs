/*
 * Carries no data; only its type sets it apart from other navigation parameters.
 */
using PagesSystem;
using Pages.Minigames;

namespace Pages
{
	public class MinigameCountdownCompleteNavigationParameters : NavigationParameters
	{
		public MinigameCountdownCompleteNavigationParameters() {}
	}
}
