using UnityEngine;
using ZenvoRix;

/// <summary>
/// An animal's icon in the encyclopedia. Tapped, it is selected; dragged, it scrolls the page.
/// </summary>
public class EncyclopediaAnimal : MonoBehaviour
{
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
		if (this.selectedBG != null) {
			this.selectedBG.position = new Vector3(transform.position.x, transform.position.y, this.selectedBG.position.z);
		}

		// TODO: The encyclopedia and the new-building celebration
		// (show this animal and, through combination.LoadModelForAnimal, the buildings that unlock it).
	}
}
