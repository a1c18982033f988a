using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// Registers the scene builders, as a build's scene list would.
	/// </summary>
	public static class Scenes
	{
		public const string First = "Splash";

		public static void Register()
		{
			SceneManager.RegisterScene(First, () => new GameObject("Splash"));
		}

		/// <summary>The objects that <c>show</c> prints.</summary>
		public static IEnumerable<GameObject> ShownRoots()
		{
			return EngineLoop.AllGameObjects.Where(o => o.transform.parent == null && o.activeInHierarchy);
		}
	}
}
