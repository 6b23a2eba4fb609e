using UnityEngine;

/// <summary>
/// Bottom panel holding the animal bar, with a sign of how many more animals fit in the current
/// building.
/// </summary>
public class UIAnimalsPanel : UIBottomPanel
{
	[SerializeField]
	private SpriteRenderer animalNumSpriteRenderer;

	/// <summary>
	/// One sprite per number of places left, from 0; more places than sprites show the last one.
	/// </summary>
	[SerializeField]
	private Sprite[] animalNumSprites = new Sprite[0];

	[SerializeField]
	private UIPanel elementPanel;

	private UIAnimalsBar uiAnimalBar;

	public UIAnimalsBar UIAnimalBar
	{
		get { return uiAnimalBar; }
	}

	public void InitilaizeUIAnimalPanel(Camera uiCamera)
	{
		uiAnimalBar = GetComponentInChildren<UIAnimalsBar>();
		uiAnimalBar.Initilaize(uiCamera);
	}

	protected override void DoSpecialWhenMoveUp()
	{
		base.DoSpecialWhenMoveUp();

		// Moving this panel up pushes the element panel back immediately.
		elementPanel.MoveBack(0.0f);
	}

	public void SetSpriteByLeftSpaceInBuilding(int spaceLeft)
	{
		if (animalNumSprites.Length > 0)
		{
			animalNumSpriteRenderer.sprite = animalNumSprites[Mathf.Clamp(spaceLeft, 0, animalNumSprites.Length - 1)];
		}
	}

	public void ToggleSpriteRendererForAnimalNum(bool on)
	{
		animalNumSpriteRenderer.enabled = on;
	}
}
