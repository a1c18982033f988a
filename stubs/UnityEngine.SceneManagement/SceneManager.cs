// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scenes are builders the host registers by name;
// loading one destroys every root not kept by DontDestroyOnLoad, then runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();

		// Loads waiting for the frame loop, oldest first; the first blocks the rest while it waits.
		private static readonly List<KeyValuePair<string, AsyncOperation>> s_Loads = new List<KeyValuePair<string, AsyncOperation>>();

		/// <summary>Stand-in only: the builder creates the scene's objects (as a build's scene list would hold the scene).</summary>
		public static void RegisterScene(string name, Action build)
		{
			s_Builders[name] = build;
		}

		/// <summary>Loads the scene at the start of the next frame (as Unity does, not at once).</summary>
		public static void LoadScene(string sceneName)
		{
			Queue(sceneName);
		}

		/// <summary>
		/// The scene loads over the following frames: from the next frame progress is 0.9, and it is
		/// activated (old roots destroyed, builder run, isDone) at the start of the first frame in
		/// which allowSceneActivation is true.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Queue(sceneName);
		}

		private static AsyncOperation Queue(string sceneName)
		{
			var operation = new AsyncOperation();
			if (!s_Builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			s_Loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
			return operation;
		}

		/// <summary>Frame loop, after FrameStarted: activates the waiting loads that may go ahead.</summary>
		internal static void ProcessLoads()
		{
			while (s_Loads.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> load = s_Loads[0];
				load.Value.progress = 0.9f;
				if (!load.Value.allowSceneActivation)
				{
					return;
				}
				s_Loads.RemoveAt(0);
				EngineLifecycle.DestroySceneRoots();
				try
				{
					s_Builders[load.Key]();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				load.Value.progress = 1f;
				load.Value.isDone = true;
			}
		}

		internal static void Reset()
		{
			s_Loads.Clear();
		}
	}
}
