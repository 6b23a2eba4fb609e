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
		StartCoroutine(Interact(onFinish));
	}

	private IEnumerator Interact(Action onFinish)
	{
		yield return new WaitForSeconds(interactTime);
		onFinish();
	}
}
