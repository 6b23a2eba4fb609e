using UnityEngine;

namespace Example
{
	public static class AnimalPrefabs
	{
		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
		}
	}
}
