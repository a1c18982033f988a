// Stand-in for UnityEngine.Camera (Unity engine): the main camera and its screen/viewport/world mapping (orthographic or perspective).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Projection as Unity's: the camera looks along its transform's forward (+z); the viewport is
	/// 0..1 from the bottom left; screen points are viewport times the Screen size. Nothing is drawn.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;

		/// <summary>The first enabled camera on an active object (Unity picks the one tagged MainCamera).</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject gameObject in EngineLoop.AllGameObjects)
				{
					if (!gameObject.activeInHierarchy)
					{
						continue;
					}
					Camera camera = gameObject.GetComponent<Camera>();
					if (camera != null && camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public float aspect { get { return pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; } }

		/// <summary>World point to viewport (0..1 across the view; z is the distance in front of the camera).</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeightAt(local.z);
			return new Vector3(
				local.x / (2f * halfHeight * aspect) + 0.5f,
				local.y / (2f * halfHeight) + 0.5f,
				local.z);
		}

		/// <summary>Viewport point (z = distance in front of the camera) to world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			var local = new Vector3(
				(position.x - 0.5f) * 2f * halfHeight * aspect,
				(position.y - 0.5f) * 2f * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>Screen pixel point (z = distance in front of the camera) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		private float HalfHeightAt(float distance)
		{
			if (orthographic)
			{
				return orthographicSize;
			}
			return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
		}
	}
}
