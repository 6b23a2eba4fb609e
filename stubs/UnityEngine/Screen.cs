// Stand-in for the Unity engine (UnityEngine): Screen, sized by the host.

namespace UnityEngine
{
	public static class Screen
	{
		private static int screenWidth = 1024;
		private static int screenHeight = 768;

		public static int width { get { return screenWidth; } }
		public static int height { get { return screenHeight; } }
		public static float dpi { get { return 96f; } }

		internal static void EngineSetSize(int w, int h)
		{
			screenWidth = w;
			screenHeight = h;
		}
	}
}
