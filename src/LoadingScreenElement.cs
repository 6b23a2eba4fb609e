/*
 * Exposes the inspector-set element type that LoadingScreenExtraAnimation compares with a
 * building's combination entries.
 */
using UnityEngine;

public class LoadingScreenElement : MonoBehaviour
{
	/*	Public	*/
	public ElementType LoadingScreenElementType
	{
		get
		{
			return elementType;
		}
	}

	/*	Private	*/
	[SerializeField]
	ElementType		elementType;
}
