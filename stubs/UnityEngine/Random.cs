// Stand-in for the Unity engine (UnityEngine): Random.

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// Both bounds included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)generator.NextDouble();
		}

		// The upper bound is excluded; min when the range is empty.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return generator.Next(min, max);
		}
	}
}
