using UnityEngine;

/// <summary>
/// Switches the zebra crossing of a road model on or off.
/// </summary>
public class City2ZebraHelper : MonoBehaviour
{
	private City2TriggerZebra zebra;
	private bool isZebraActived;

	public bool IsZebraActived
	{
		get { return isZebraActived; }
	}

	/// <summary>
	/// Finds the crossing of the building's current model.
	/// </summary>
	public void UpdateZebraHelper()
	{
		zebra = GetComponentInChildren<City2TriggerZebra>(true);
	}

	public void UpdateZebraActiveState(bool active)
	{
		isZebraActived = active;
		if (zebra != null)
			zebra.gameObject.SetActive(active);
	}

	/// <summary>
	/// The crossing's own chance plus what the misses since the last crossing have added, at most 100.
	/// </summary>
	public int GetActiveZebraEnableChance()
	{
		if (zebra == null)
			return 0;
		return Mathf.Min(100, zebra.EnableChance + City2TriggerZebra.CalculatedChance);
	}
}
