// Stand-in for UnityEngine.Graphics (Unity engine): immediate drawing on the screen; there is no screen, so nothing shows.
using System;

namespace UnityEngine
{
	public static class Graphics
	{
		/// <summary>Draws a texture on the screen in Unity; here there is no screen, so only the arguments are checked.</summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			if (texture == null)
			{
				throw new ArgumentNullException("texture");
			}
		}

		public static void DrawTexture(Rect screenRect, Texture texture)
		{
			DrawTexture(screenRect, texture, null);
		}
	}
}
