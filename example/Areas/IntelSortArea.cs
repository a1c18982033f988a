namespace Example
{
	public static class IntelSortArea
	{
		public static void Register()
		{
		}
	}
}
