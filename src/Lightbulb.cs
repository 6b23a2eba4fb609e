using UnityEngine;

/// <summary>
/// A bulb that lights when its socket has power.
/// </summary>
public class Lightbulb : RPMItem
{
	/// <summary>Shown while the bulb is lit.</summary>
	[SerializeField]
	private GameObject lightObject;

	public void ToggleLight(bool on)
	{
		if (lightObject != null)
		{
			lightObject.SetActive(on);
		}
	}
}
