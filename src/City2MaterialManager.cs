using UnityEngine;

/// <summary>
/// The shared materials, set on the scene's instance and read statically. Null while no instance
/// exists.
/// </summary>
public class City2MaterialManager : MonoBehaviour
{
	static City2MaterialManager instance;

	[SerializeField]
	private Material inHouseModel;

	[SerializeField]
	private Material normalTile;

	[SerializeField]
	private Material itemInHouse;

	[SerializeField]
	private Material itemOutside;

	public static Material InHouseModel {
		get {
			return instance != null ? instance.inHouseModel : null;
		}
	}

	public static Material NormalTile {
		get {
			return instance != null ? instance.normalTile : null;
		}
	}

	public static Material ItemInHouse {
		get {
			return instance != null ? instance.itemInHouse : null;
		}
	}

	public static Material ItemOutside {
		get {
			return instance != null ? instance.itemOutside : null;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}
}
