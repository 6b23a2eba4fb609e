using UnityEngine;

/// <summary>
/// Layer masks (1 << layer index) of the game's layers: Character 8, Trigger 9, Tile 10, Map 11,
/// AreaChecker 12 and Unity's built-in UI 5.
/// </summary>
public static class City2Layer
{
	public const int UI = 1 << 5;
	public const int Character = 1 << 8;
	public const int Trigger = 1 << 9;
	public const int Tile = 1 << 10;
	public const int Map = 1 << 11;
	public const int AreaChecker = 1 << 12;

	/// <summary>
	/// Puts the object and all its children on the single layer of the given mask.
	/// </summary>
	public static void SetLayerRecursively(GameObject root, int mask)
	{
		int layer = 0;
		while (layer < 31 && (1 << layer) != mask)
		{
			layer++;
		}

		SetLayer(root.transform, layer);
	}

	static void SetLayer(Transform target, int layer)
	{
		target.gameObject.layer = layer;
		for (int i = 0; i < target.childCount; i++)
		{
			SetLayer(target.GetChild(i), layer);
		}
	}
}
