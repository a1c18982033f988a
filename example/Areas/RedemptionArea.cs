namespace Example
{
	public static class RedemptionArea
	{
		public static void Register()
		{
		}
	}
}
