// Stand-in for UnityEngine.Resolution (Unity engine): a display mode (width, height, refresh rate).
using System.Globalization;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} x {1} @ {2}Hz", width, height, refreshRate);
		}
	}
}
