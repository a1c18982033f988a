namespace Example
{
	/// <summary>
	/// What each area of the game adds to the prefabs and the main scene beyond the plain wiring.
	/// </summary>
	public static class Areas
	{
		public static void Register()
		{
			PageSystemArea.Register();
			MinigameFlowArea.Register();
			IntelSortArea.Register();
			MapDecoderArea.Register();
			TestPagesArea.Register();
			ProgressionArea.Register();
			LeaderboardsArea.Register();
			RedemptionArea.Register();
			PrizeDropArea.Register();
			SettingsArea.Register();
			WidgetsArea.Register();
		}
	}
}
