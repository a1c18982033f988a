// Stand-in for UnityEngine.Graphics (Unity engine): immediate drawing on the screen; there is no screen, so nothing shows.
using System;

namespace UnityEngine
{
	public static class Graphics
	{
		/// <summary>Stand-in only: the material of the last texture drawn, as the screen would show it.</summary>
		public static Material LastDrawMaterial { get; set; }

		/// <summary>Draws a texture on the screen in Unity; here there is no screen, so only the arguments are checked and the material kept.</summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			if (texture == null)
			{
				throw new ArgumentNullException("texture");
			}
			LastDrawMaterial = mat;
		}
	}
}
