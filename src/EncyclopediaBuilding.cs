using UnityEngine;
using ZenvoRix;

/// <summary>
/// A building's icon in the encyclopedia. Tapped, it is selected and shows its recipe; dragged,
/// it scrolls the page. Copies made for the recipe slots and the flying icon are never Init'ed.
/// </summary>
public class EncyclopediaBuilding : MonoBehaviour
{
	public BuildingType buildingType;

	[HideInInspector]
	public Transform selectedBG;

	[HideInInspector]
	public Transform[] unlockbuildingsForAnimal;

	private EncyclopediaCombination combination;

	private DPScrollView scrollView;

	private DPRaycastReceiver raycastReceiver;

	/// <summary>
	/// Called on every opening of the encyclopedia: the icon is grey while the building is locked.
	/// </summary>
	public void Init(EncyclopediaCombination combination, Material normalMaterial, Material grayscaleMaterial, DPScrollView scrollView)
	{
		this.combination = combination;
		this.scrollView = scrollView;

		UpdateMaterial(City2DataManager.IsBuildingUnlocked(this.buildingType) ? normalMaterial : grayscaleMaterial);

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
	/// Puts the selection background under this icon, shows the recipe and remembers this icon
	/// for the next opening.
	/// </summary>
	public void ClickHandle()
	{
		if (this.selectedBG != null) {
			this.selectedBG.position = new Vector3(transform.position.x, transform.position.y, this.selectedBG.position.z);
		}

		this.combination.SetCombination(this.buildingType);

		EncyclopediaManager.lastEncyclopediaBuilding = this;
	}

	public void UpdateMaterial(Material material)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			r.material = material;
		}
	}
}
