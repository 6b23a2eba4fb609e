using UnityEngine;

/// <summary>
/// Sits on a character's trigger collider (on the Character layer) and names the character it
/// belongs to.
/// </summary>
public class City2CharactorTriggerHelper : MonoBehaviour
{
	private City2Charactor charactor;

	public City2Charactor Charactor
	{
		get
		{
			if (charactor == null)
			{
				charactor = GetComponentInParent<City2Charactor>();
			}

			return charactor;
		}
	}
}
