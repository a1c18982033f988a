namespace Example
{
	public static class MapDecoderArea
	{
		public static void Register()
		{
		}
	}
}
