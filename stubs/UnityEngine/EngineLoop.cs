// Stand-in for Unity's player loop (stand-in only): the host and tests step frames; each frame runs the messages,
// coroutines and deferred work in Unity's order.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Raised at the start of each frame, after Time advanced (UniRx scheduler, LeanTween).</summary>
		public static event Action FrameStarted;

		/// <summary>Every GameObject not destroyed (inactive ones and prefab objects too), in creation order.</summary>
		public static IEnumerable<GameObject> AllGameObjects
		{
			get { return EngineLifecycle.SnapshotGameObjects(); }
		}

		/// <summary>
		/// One frame: Time advances (deltaTime scaled by Time.timeScale), FrameStarted, pending scene loads,
		/// Start of newly enabled behaviours, Update, coroutines (null, WaitForSeconds, ...), LateUpdate,
		/// OnGUI, WaitForEndOfFrame coroutines, deferred Destroy, then Input's end of frame.
		/// </summary>
		public static void Step(float deltaTime = 1f / 30f)
		{
			Time.BeginFrame(deltaTime);
			Action frameStarted = FrameStarted;
			if (frameStarted != null)
			{
				try
				{
					frameStarted();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			SceneManager.ProcessLoads();
			EngineLifecycle.RunStarts();
			EngineLifecycle.SendToStarted(EngineMessages.Update);
			Coroutine.ResumeAfterUpdate();
			EngineLifecycle.SendToStarted(EngineMessages.LateUpdate);
			EngineLifecycle.SendToStarted(EngineMessages.OnGUI);
			Coroutine.ResumeAtEndOfFrame();
			EngineLifecycle.ProcessDestroys();
			Input.EndFrame();
		}

		/// <summary>Steps frames of frameTime (the last one shorter if needed) until seconds of unscaled time passed.</summary>
		public static void Run(float seconds, float frameTime = 1f / 30f)
		{
			double left = seconds;
			while (left > 1e-6)
			{
				float step = (float)Math.Min(frameTime, left);
				Step(step);
				left -= step;
			}
		}

		/// <summary>For tests: destroys every object at once (OnDisable/OnDestroy run), drops pending work, Time back to 0, timeScale 1.</summary>
		public static void Reset()
		{
			EngineLifecycle.Reset();
			SceneManager.Reset();
			Time.Reset();
		}

		/// <summary>Stand-in only: sends OnApplicationPause(paused) to every active, enabled behaviour.</summary>
		public static void SendApplicationPause(bool paused)
		{
			EngineLifecycle.SendToLive(EngineMessages.OnApplicationPause, paused);
		}

		/// <summary>Stand-in only: sends OnApplicationFocus(focused) to every active, enabled behaviour.</summary>
		public static void SendApplicationFocus(bool focused)
		{
			EngineLifecycle.SendToLive(EngineMessages.OnApplicationFocus, focused);
		}
	}
}
