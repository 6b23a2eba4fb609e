using System;

/// <summary>
/// Identifies a saved town; ID is also the name of its save file.
/// </summary>
[Serializable]
public class City2MapInfo
{
	public string ID;

	public City2MapInfo Clone()
	{
		return (City2MapInfo)MemberwiseClone();
	}
}
