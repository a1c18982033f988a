namespace Example
{
	public static class SettingsArea
	{
		public static void Register()
		{
		}
	}
}
