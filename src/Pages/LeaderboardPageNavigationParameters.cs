/*
 * Carries a minigame's leaderboard data to the leaderboard page: a friends board and a global
 * board. Each board holds the local player's score, a score array and three status flags. The
 * Minigame constructor starts both boards empty so they can be filled later through FillFrom from
 * a Unity ILeaderboard. HaveData only checks that both boards exist, not that they have received
 * results.
 */
using System.Text;
using PagesSystem;
using Pages.Minigames;
using UnityEngine.SocialPlatforms;

namespace Pages
{
	public class LeaderboardPageNavigationParameters : NavigationParameters
	{
		public string MinigameName;

		public Leaderboard FriendsLeaderboard;
		public Leaderboard GlobalLeaderboard;

		public Minigame Minigame;

		public LeaderboardPageNavigationParameters(string minigameName, Leaderboard friendsLeaderboard, Leaderboard globalLeaderboard)
		{
			this.MinigameName = minigameName;
			this.FriendsLeaderboard = friendsLeaderboard;
			this.GlobalLeaderboard = globalLeaderboard;
		}

		/// <summary>
		/// Both boards are non-null, so HaveData is true at once even though no scores have
		/// arrived; RecivedResults is what tells the two cases apart.
		/// </summary>
		public LeaderboardPageNavigationParameters(Minigame minigame)
		{
			MinigameName = minigame.GameName;
			Minigame = minigame;

			FriendsLeaderboard = new Leaderboard();
			GlobalLeaderboard = new Leaderboard();
		}

		public bool HaveData
		{
			get {  return this.FriendsLeaderboard != null && this.GlobalLeaderboard != null;}
		}

		public class Leaderboard
		{
			public IScore PlayerScore;
			public IScore[] Scores;

			public bool RecivedResults = false;
			public bool Result = false;
			public bool Error = false;

			public Leaderboard() {}

			public Leaderboard(IScore playerScore, IScore[] scores)
			{
				PlayerScore = playerScore;
				Scores = scores;
			}
			
			/// <summary>
			/// Copies the local user's score and the score list, then marks the board as received
			/// and successful; Error is left as it was.
			/// </summary>
			public void FillFrom(ILeaderboard leaderboard)
			{
				PlayerScore = leaderboard.localUserScore;
				Scores      = leaderboard.scores;

				RecivedResults = true;

				Result      = true;
			}

			/// <summary>
			/// Builds a multi-line debug dump; null PlayerScore or Scores print a placeholder
			/// instead of being dereferenced.
			/// </summary>
			public string GetStringState()
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendFormat("PlayerScore: {0}\n", PlayerScore == null  ? "Is null" : $"I have playerScore {PlayerScore.rank} ID:'{PlayerScore.userID}' val: {PlayerScore.value}");
				stringBuilder.AppendFormat("Scores: {0}\n", Scores ==null ? "are null" : $"I have Scores Lenght:{Scores.Length}");
				stringBuilder.AppendFormat("RecivedResults: {0}\n", RecivedResults);
				stringBuilder.AppendFormat("Result: {0}\n", Result);
				stringBuilder.AppendFormat("Error: {0}\n", Error);

				return stringBuilder.ToString();
			}
			
		}
	}
}
