using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

/// <summary>
/// An animal's icon in the encyclopedia. Tapped, it is selected and shows the animal with the
/// buildings that unlock it; dragged, it scrolls the page.
/// </summary>
public class EncyclopediaAnimal : MonoBehaviour
{
	public CharactorType animalType;

	[HideInInspector]
	public Transform selectedBG;

	[HideInInspector]
	public Transform[] unlockbuildingsForAnimal;

	private EncyclopediaCombination combination;

	private DPScrollView scrollView;

	private DPRaycastReceiver raycastReceiver;

	public void Init(EncyclopediaCombination combination, DPScrollView scrollView)
	{
		this.combination = combination;
		this.scrollView = scrollView;

		if (this.raycastReceiver == null) {
			this.raycastReceiver = GetComponentInChildren<DPRaycastReceiver>();

			if (this.raycastReceiver != null) {
				this.raycastReceiver.OnTouch += HandleOnTouch;
				this.raycastReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;
			}
		}
	}

	private void HandleOnTouch(DPRaycastHit touch)
	{
		this.scrollView.OnTouch(touch);
	}

	private void HandleOnTouchAndRelease(DPRaycastHit touch)
	{
		ClickHandle();
	}

	/// <summary>
	/// The recipe gives way to the animal view: a copy of this icon, and the buildings that unlock
	/// the animal in the view's slots, each coloured by its own lock.
	/// </summary>
	public void ClickHandle()
	{
		if (this.selectedBG != null) {
			this.selectedBG.position = new Vector3(transform.position.x, transform.position.y, this.selectedBG.position.z);
		}

		this.combination.GetComponent<EncyclopediaCombinationAnimation>().StopAnimation();
		this.combination.gameObject.SetActive(false);
		this.combination.combinationAnimal.gameObject.SetActive(true);

		Transform oldAnimal = this.combination.combinationAnimalPos.FindChild("animal");
		if (oldAnimal != null) {
			oldAnimal.parent = null;
			Destroy(oldAnimal.gameObject);
		}

		GameObject animal = Instantiate(gameObject);
		animal.name = "animal";
		animal.GetComponent<Collider>().enabled = false;
		animal.transform.parent = this.combination.combinationAnimalPos;
		animal.transform.localPosition = Vector3.zero;
		animal.transform.localScale = Vector3.one;
		animal.transform.localRotation = Quaternion.identity;

		List<BuildingType> buildings = City2CharacterManager.Instance.UnlockHelper.GetUnlockBuildingsByAnimalType(this.animalType);
		Transform[] containers = this.combination.combinationAnimalContainers;
		for (int i = 0; i < containers.Length; i++) {
			if (i < buildings.Count) {
				this.combination.LoadModelForAnimal(containers[i], buildings[i], !City2DataManager.IsBuildingUnlocked(buildings[i]));
			} else {
				containers[i].gameObject.SetActive(false);
			}
		}
	}
}
