namespace Example
{
	public static class LeaderboardsArea
	{
		public static void Register()
		{
		}
	}
}
