// Stand-in for UnityEngine.AsyncOperation (Unity engine): progress of SceneManager.LoadSceneAsync, yieldable in coroutines.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation()
		{
			allowSceneActivation = true;
		}

		public bool isDone { get; internal set; }

		/// <summary>0 until loaded, 0.9 while activation waits on allowSceneActivation, 1 when done.</summary>
		public float progress { get; internal set; }

		/// <summary>While false, the loaded scene waits (progress stays 0.9) and isDone stays false.</summary>
		public bool allowSceneActivation { get; set; }

		public int priority { get; set; }
	}
}
