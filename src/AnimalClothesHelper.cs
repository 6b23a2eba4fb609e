using UnityEngine;

[System.Serializable]
public class HatClothes
{
	public RPMItemType hatType;
	public Texture clothes;
}

/// <summary>
/// The outfit texture an animal wears with each hat.
/// </summary>
public class AnimalClothesHelper : MonoBehaviour
{
	[SerializeField]
	private HatClothes[] hatClothes = new HatClothes[0];

	/// <summary>
	/// False, with a null texture, for a hat that has no outfit.
	/// </summary>
	public bool GetClothesFromHat(RPMItemType hatType, out Texture clothes)
	{
		for (int i = 0; i < hatClothes.Length; i++)
		{
			if (hatClothes[i].hatType == hatType)
			{
				clothes = hatClothes[i].clothes;
				return true;
			}
		}

		clothes = null;
		return false;
	}
}
