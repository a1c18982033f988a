// Stand-in for UnityEngine.Texture (Unity engine): base of textures; size and a CPU-side pixel buffer (nothing is drawn).
using System;

namespace UnityEngine
{
	public abstract class Texture : Object
	{
		private Color[] m_Pixels;

		public virtual int width { get; set; }
		public virtual int height { get; set; }

		/// <summary>The pixels, row by row from the bottom left; all clear (0,0,0,0) until written.</summary>
		internal Color[] Pixels
		{
			get
			{
				int count = Math.Max(0, width) * Math.Max(0, height);
				if (m_Pixels == null || m_Pixels.Length != count)
				{
					m_Pixels = new Color[count];
				}
				return m_Pixels;
			}
		}

		/// <summary>Writes the pixel at (x, y); outside the texture nothing happens.</summary>
		internal void WritePixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
			{
				return;
			}
			Pixels[y * width + x] = color;
		}
	}
}
