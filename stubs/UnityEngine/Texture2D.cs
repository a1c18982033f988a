// Stand-in for UnityEngine.Texture2D and UnityEngine.TextureFormat (Unity engine): a texture with readable, writable pixels.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Texture2D size must not be negative");
			}
			this.width = width;
			this.height = height;
			format = textureFormat;
		}

		public TextureFormat format { get; private set; }

		/// <summary>Uploads the pixels to the GPU in Unity; here the pixels already are the texture.</summary>
		public void Apply()
		{
		}

		/// <summary>
		/// Copies a block of the screen into this texture at (destX, destY). Nothing is drawn on the
		/// screen here, so the pixels read are clear (0, 0, 0, 0).
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					WritePixel(destX + x, destY + y, Color.clear);
				}
			}
		}
	}
}
