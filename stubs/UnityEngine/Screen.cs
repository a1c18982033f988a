// Stand-in for UnityEngine.Screen (Unity engine): a 375 x 667 portrait phone screen at 60 Hz; SetResolution changes it.
namespace UnityEngine
{
	public static class Screen
	{
		private static int s_Width = 375;
		private static int s_Height = 667;
		private static int s_RefreshRate = 60;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		public static bool fullScreen { get; set; } = true;

		/// <summary>The display's current mode.</summary>
		public static Resolution currentResolution
		{
			get { return new Resolution { width = s_Width, height = s_Height, refreshRate = s_RefreshRate }; }
		}

		/// <summary>The modes the display supports: a phone reports its one native mode.</summary>
		public static Resolution[] resolutions
		{
			get { return new[] { new Resolution { width = 375, height = 667, refreshRate = 60 } }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			s_Width = width;
			s_Height = height;
			if (preferredRefreshRate > 0)
			{
				s_RefreshRate = preferredRefreshRate;
			}
			fullScreen = fullscreen;
		}
	}
}
