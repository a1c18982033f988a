using Pages;
using Pages.Minigames;
using UnityEngine;
using UnityEngine.UI;

namespace PagesSystem
{
	/// <summary>
	/// A leaderboards menu button: a click opens the leaderboard page of its minigame.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class LeaderboardButton : MonoBehaviour
	{
		public Minigame Minigame;

		private void Awake()
		{
			// Reads Minigame in Awake, so Minigame must be set before this object awakes.
			GetComponent<Button>().AddListenerToPageButton<LeaderboardForMinigamePage>(new ChooseDifficultySubPageNavigationParameters(Minigame));
		}
	}
}
