using GooglePlayGames;

namespace Leaderboard.Platforms
{
	/// <summary>
	/// Google Play Games backend: routes the Social API to Play Games and names one board per
	/// minigame. No ID is a substring of another, since MarkAsNeedingUpdate matches keys by
	/// substring.
	/// </summary>
	public class PlayServiceLeaderboard : LeaderboardServiceImplementation
	{
		public override string LEADERBOARD_ID_INTEL_SORT
		{
			get
			{
				return "leaderboard_intel_sort";
			}
		}

		public override string LEADERBOARD_ID_CODEBREAKER
		{
			get
			{
				return "leaderboard_codebreaker";
			}
		}

		public override string LEADERBOARD_ID_TRANSMISSION
		{
			get
			{
				return "leaderboard_transmission";
			}
		}

		public override string LEADERBOARD_ID_MAPDECODER
		{
			get
			{
				return "leaderboard_map_decoder";
			}
		}

		public override string PlatformName
		{
			get
			{
				return "Google Play Games";
			}
		}

		/// <summary>
		/// Makes Play Games the active Social platform, so every Social call goes to it.
		/// </summary>
		public override void Activate()
		{
			PlayGamesPlatform.Activate();
		}
	}
}
