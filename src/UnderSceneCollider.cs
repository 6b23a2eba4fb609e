using UnityEngine;

/// <summary>
/// Lies under a building's interior and catches what falls out of it.
/// </summary>
public class UnderSceneCollider : MonoBehaviour
{
	/// <summary>
	/// Takes the places where caught things come back from the house just entered.
	/// </summary>
	public void SetRespawnPositions()
	{
		// TODO: Role play: entering and leaving buildings, items and slots, the props inside
	}
}
