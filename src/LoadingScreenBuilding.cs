/*
 * Exposes an inspector-set list of element types; entry i is matched against element group i by
 * LoadingScreenExtraAnimation.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenBuilding : MonoBehaviour
{
	/*	Public	*/
	public List<ElementType> CombinationElements
	{
		get
		{
			return combinationElements;
		}
	}

	/*	Private	*/
	[SerializeField]
	List<ElementType>	combinationElements = new List<ElementType>();
}
