// Stand-in for UnityEngine.Sprite (Unity engine): a rectangle of a texture with a pivot, made with Sprite.Create.
using System;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		/// <summary>The area of the texture, in pixels.</summary>
		public Rect rect { get; private set; }

		/// <summary>The pivot in pixels from the rect's bottom left corner.</summary>
		public Vector2 pivot { get; private set; }

		public float pixelsPerUnit { get; private set; }

		/// <summary>pivot is given relative to the rect (0..1), as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null)
			{
				throw new ArgumentNullException("texture");
			}
			var sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.pixelsPerUnit = pixelsPerUnit;
			sprite.name = texture.name;
			return sprite;
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}
	}
}
