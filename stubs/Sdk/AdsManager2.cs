// Stand-in for the maker's ads service: shows no ad.
using UnityEngine;

public class AdsManager2
{
	public enum PLAQUE_TYPE_INDEX
	{
		PLAQUE_INDEX2,
		PLAQUE_INDEX3,
		PLAQUE_INDEX4
	}

	static readonly AdsManager2 instance = new AdsManager2();

	public static AdsManager2 Instance
	{
		get { return instance; }
	}

	public void playPlaqueAds(GameObject caller, string place, PLAQUE_TYPE_INDEX index)
	{
	}

	public void playFullVideoAds(GameObject caller, string place, int index)
	{
	}
}
