using UnityEngine;

/// <summary>
/// Lets the map animals show speech bubbles now and then.
/// </summary>
public class City2AnimalBubbleHelper : MonoBehaviour
{
	private City2CharacterManager characterManager;

	public void Initialize(City2CharacterManager characterManager)
	{
		this.characterManager = characterManager;
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
		// (start the bubbles of the animals on the map)
	}
}
