namespace Example
{
	public static class PrizeDropArea
	{
		public static void Register()
		{
		}
	}
}
