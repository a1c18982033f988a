// Stand-in for UnityEngine.Random (Unity engine): seeded random numbers; int Range excludes max, float Range includes it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static readonly object s_Lock = new object();
		private static System.Random s_Random = new System.Random();

		/// <summary>Reseeds the generator, so the numbers that follow repeat for the same seed.</summary>
		public static void InitState(int seed)
		{
			lock (s_Lock)
			{
				s_Random = new System.Random(seed);
			}
		}

		/// <summary>A float in 0..1, both ends included.</summary>
		public static float value
		{
			get
			{
				lock (s_Lock)
				{
					// 0..2^24 inclusive over 2^24 gives every float step from 0 to 1, ends included.
					return s_Random.Next(0, (1 << 24) + 1) / (float)(1 << 24);
				}
			}
		}

		/// <summary>A float between min and max, both included (min may exceed max).</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>
		/// An int from min (included) to max (excluded); Range(a, a) returns a. When min is above
		/// max the result runs from min down to max + 1, as in Unity.
		/// </summary>
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			lock (s_Lock)
			{
				if (min < max)
				{
					return (int)(min + (long)(s_Random.NextDouble() * ((long)max - min)));
				}
				return (int)(min - (long)(s_Random.NextDouble() * ((long)min - max)));
			}
		}
	}
}
