namespace Example
{
	public static class ProgressionArea
	{
		public static void Register()
		{
		}
	}
}
