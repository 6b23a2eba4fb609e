using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A building an animal plays at for a while before it leaves.
/// </summary>
public class City2BuildingInteractHelper : MonoBehaviour
{
	[SerializeField]
	private float interactTime = 3f;

	public void StartInteract(City2Animal animal, Action onFinish)
	{
		StartCoroutine(Interact(animal, onFinish));
	}

	private IEnumerator Interact(City2Animal animal, Action onFinish)
	{
		yield return new WaitForSeconds(interactTime);
		// Ends the play only while the animal still plays; one taken out meanwhile keeps its state.
		if (animal.AnimalFSMHelper.FsmSystem.CurrentStateID == 1020)
		{
			onFinish();
		}
	}
}
