// Stand-in for the Unity engine (UnityEngine): Time, advanced by a fixed step on each frame the host runs.
namespace UnityEngine
{
	public static class Time
	{
		internal const double EngineEpsilon = 1e-5;
		internal static double engineTime;
		internal static double engineFixedTime;
		internal static double engineUnscaledTime;

		public static float deltaTime { get; internal set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		public static float time
		{
			get { return (float)engineTime; }
		}

		public static float fixedTime
		{
			get { return (float)engineFixedTime; }
		}

		/// <summary>The frames' unscaled time, not the wall clock, so that runs repeat exactly.</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)engineUnscaledTime; }
		}

		internal static void EngineReset(float frameTime)
		{
			engineTime = 0;
			engineFixedTime = 0;
			engineUnscaledTime = 0;
			deltaTime = frameTime;
			unscaledDeltaTime = frameTime;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
