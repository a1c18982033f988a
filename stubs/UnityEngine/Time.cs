// Stand-in for UnityEngine.Time (Unity engine): frame clock advanced by EngineLoop.Step (scaled and unscaled).
namespace UnityEngine
{
	public static class Time
	{
		// Kept in double so that many small frames add up exactly enough for WaitForSeconds.
		internal static double s_Time;
		internal static double s_UnscaledTime;
		private static float s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }

		public static float deltaTime { get; private set; }

		public static float unscaledTime { get { return (float)s_UnscaledTime; } }

		public static float unscaledDeltaTime { get; private set; }

		/// <summary>The host's clock: unscaled time since the start (frames of simulated time).</summary>
		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }

		public static int frameCount { get; private set; }

		/// <summary>Scales deltaTime and time; 0 freezes them (and WaitForSeconds, UniRx timers, tweens).</summary>
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float unscaledDelta)
		{
			frameCount++;
			unscaledDeltaTime = unscaledDelta;
			deltaTime = unscaledDelta * s_TimeScale;
			s_UnscaledTime += unscaledDelta;
			s_Time += deltaTime;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_UnscaledTime = 0;
			s_TimeScale = 1f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			frameCount = 0;
		}
	}
}
