using UnityEngine;

/// <summary>
/// Lies under a building's interior (a trigger collider) and catches what falls out of it: an item
/// or animal that enters it comes back at one of the house's start points.
/// </summary>
public class UnderSceneCollider : MonoBehaviour
{
	private RPMHouse house;

	/// <summary>
	/// Takes the places where caught things come back from the house just entered.
	/// </summary>
	public void SetRespawnPositions()
	{
		house = RolePlayScene.CurrentHouse;
	}

	private void OnTriggerEnter(Collider other)
	{
		RPMItem item = other.GetComponent<RPMItem>();
		if (item != null && house != null)
		{
			item.DisablePhysics(true);
			item.transform.position = house.GetRandomStartPoint();
			item.EnablePhysics();
		}
	}
}
