using UnityEngine;

/// <summary>
/// The shared materials, set on the scene's instance and read statically. Null while no instance
/// exists. The outdoor ones take the day and night colour of City2EnvironmentManager.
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

		City2EnvironmentManager.AddChangeColorMaterial(this.normalTile);
		City2EnvironmentManager.AddChangeColorMaterial(this.itemOutside);
	}

	void OnDestroy()
	{
		City2EnvironmentManager.RemoveChangeColorMaterial(this.normalTile);
		City2EnvironmentManager.RemoveChangeColorMaterial(this.itemOutside);

		if (instance == this) {
			instance = null;
		}
	}
}
