using UnityEngine;
using DG.Tweening;

/// <summary>
/// The boat an animal sits in on the water: grown in when the ride starts, shrunk away at its end.
/// </summary>
public class AnimalBoatObjectHelper : MonoBehaviour
{
	[SerializeField]
	private Transform boatTrans;

	public void LargerAttachableBoat()
	{
		boatTrans.DOKill();
		boatTrans.DOScale(Vector3.one, 0.3f);
	}

	public void SmallerAttachableBoat()
	{
		boatTrans.DOKill();
		boatTrans.DOScale(Vector3.zero, 0.3f);
	}
}
