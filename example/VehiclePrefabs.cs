using UnityEngine;

namespace Example
{
	public static class VehiclePrefabs
	{
		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
		}
	}
}
