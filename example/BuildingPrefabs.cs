using UnityEngine;

namespace Example
{
	public static class BuildingPrefabs
	{
		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
		}
	}
}
