namespace Example
{
	public static class TestPagesArea
	{
		public static void Register()
		{
		}
	}
}
