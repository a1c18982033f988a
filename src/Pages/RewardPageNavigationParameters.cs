/*
 * Carries the reward to show and, optionally, the minigame it belongs to.
 */
using PagesSystem;
using Pages.Minigames;

namespace Pages
{
	public class RewardPageNavigationParameters : NavigationParameters
	{
		public RewardEnum Reward;
		public Minigame Minigame;

		public RewardPageNavigationParameters(RewardEnum reward, Minigame minigame = null)
		{
			Reward = reward;
			Minigame = minigame;
		}

		/// <summary>
		/// IntelPoints is set to 0; MinigameDifficulty and XP follow as 1 and 2.
		/// </summary>
		public enum RewardEnum
		{
			IntelPoints = 0,
			MinigameDifficulty,
			XP,
		}
	}
}
