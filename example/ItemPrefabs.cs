using UnityEngine;

namespace Example
{
	public static class ItemPrefabs
	{
		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
		}
	}
}
