namespace Example
{
	public static class MinigameFlowArea
	{
		public static void Register()
		{
		}
	}
}
