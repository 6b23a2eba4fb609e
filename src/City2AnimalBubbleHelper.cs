using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the map animals show speech bubbles now and then: every bubbleGapTime seconds one walking
/// animal, chosen at random, starts a bubble, unless another one's bubble is still up.
/// </summary>
public class City2AnimalBubbleHelper : MonoBehaviour
{
	[SerializeField]
	private float bubbleGapTime = 10f;

	[SerializeField]
	private float bubbleShowTime = 15f;

	private City2CharacterManager characterManager;
	private City2Animal bubbleAnimal;

	public void Initialize(City2CharacterManager characterManager)
	{
		this.characterManager = characterManager;

		CancelInvoke("StartRandomBubble");
		InvokeRepeating("StartRandomBubble", bubbleGapTime, bubbleGapTime);
	}

	private void StartRandomBubble()
	{
		// An animal taken off the map keeps its bubble's callback from ever running.
		if (!TutorialManager.IsAnimalFinished || RolePlayScene.IsGameInRPM || (bubbleAnimal != null && bubbleAnimal.gameObject.activeInHierarchy))
		{
			return;
		}

		List<City2Animal> animals = characterManager.CharactorObjectPool.GetAllEnableAnimalsOnMapScene();
		animals.RemoveAll(animal => animal.AnimalFSMHelper.FsmSystem.CurrentStateID != CharactorState.Move);

		if (animals.Count > 0)
		{
			bubbleAnimal = animals[Random.Range(0, animals.Count)];
			bubbleAnimal.AnimalSpeechBubble.StartSpeechBubble(bubbleShowTime, () => bubbleAnimal = null);
		}
		else
		{
			bubbleAnimal = null;
		}
	}
}
