// Stand-in for the Unity engine (UnityEngine): LayerMask, with the project's fixed layer table.

namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] layerNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Character", "Trigger", "Tile", "Map", "AreaChecker", "Obstacle"
		};

		// -1 for a name that is not in the table.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return System.Array.IndexOf(layerNames, layerName);
		}
	}
}
