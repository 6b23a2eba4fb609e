/*
 * Bottom panel holding the element buttons. It lays the buttons out evenly and keeps at most one
 * selected by deselecting the others whenever one is touched. It also shows the chosen element's
 * icon on the tab, plays its sound, and forwards choices and drag releases to the delegates given
 * in Initilaize, with OnElementChosenForTutorial also told. Touch follows the panel's enable
 * state, and hiding the panel reports None. The Tutorial methods pulse, hide, show and look up
 * buttons by element type.
 */
using UnityEngine;

public class UIElementPanel : UIBottomPanel
{
	[SerializeField]
	private UIPanel animalPanel;
	
	private System.Action<ElementType> OnElementChosen;

	private System.Action<ElementType, int> OnDraggingElementRelease;

	private Sprite originalSprite;
	
	private UIElementButton[] buttons;
	
	public System.Action<ElementType> OnElementChosenForTutorial;

	public void Initilaize(System.Action<ElementType> elementChosenDelegate, System.Action<ElementType,int> elementReleaseDelegate)
	{
		OnElementChosen = elementChosenDelegate;
		OnDraggingElementRelease = elementReleaseDelegate;
		
		this.buttons = GetComponentsInChildren<UIElementButton>();
		
		// Buttons get callbacks and positions in child order, so that order sets each button's x
		// position.
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].Initialize(HandleOnElementButtonTouch, HandleOnElememtRelease);
			
			buttons[i].SetPosition(GetPositionByIndex(i));
		}


		// The tab icon at this moment is kept as the sprite restored when nothing is chosen.
		this.originalSprite = this.tabIconSpriteRenderer.sprite;
	}

	private Vector2 GetPositionByIndex(int index)
	{		
		// Spaces n buttons at (i+1)/(n+1): with 3 buttons, x is 0.25, 0.5 and 0.75. The y of -1.0
		// is passed to AutoFitScreen as given.
		float x = (1.0f / (buttons.Length + 1)) * (index + 1);
		
		return new Vector2(x, -1.0f);
	}

	protected override void DoSpecialWhenMoveUp ()
	{
		base.DoSpecialWhenMoveUp ();
		
		// Moving this panel up also calls MoveBack on the animal panel, passing 0.0.
		animalPanel.MoveBack(0.0f);
	}
	
	private void HandleOnElementButtonTouch(ElementType type) {
		DeactiveOtherButtons(type);
		
		UpdateLabel(type);
		
		SendElementChosenEvent(type);
	}
	
	private void HandleOnElememtRelease(ElementType type, int fingerId){
		if(OnDraggingElementRelease != null){
			OnDraggingElementRelease(type,fingerId);
		}

		// The tutorial callback hears released elements as well as chosen ones.
		if (OnElementChosenForTutorial != null) {
			OnElementChosenForTutorial(type);
		}		
	}
	
	private void SendElementChosenEvent(ElementType type){
		if (OnElementChosen != null) {
			OnElementChosen(type);
		}
		
		if (OnElementChosenForTutorial != null) {
			OnElementChosenForTutorial(type);
		}
	}

	private void UpdateLabel(ElementType type)
	{
		// GetSpriteByElement returns null for a type that no button has, which leaves the tab with
		// no icon.
		tabIconSpriteRenderer.sprite = (type == ElementType.None) ? originalSprite : GetSpriteByElement(type);

		// The sound name is the element's enum name, or Select when the choice is cleared.
		UISoundPlayer.PlaySound(type == ElementType.None ? "Select" : type.ToString());
	}
	
	public override void HidePanel()
	{
		// Listeners are told that nothing is chosen before the base class hides the panel.
		UpdateLabel(ElementType.None);
		
		SendElementChosenEvent(ElementType.None);

		base.HidePanel();
	}
	
	private Sprite GetSpriteByElement(ElementType type)
	{
		Sprite sprite = null;
		
		foreach (UIElementButton button in buttons) {
			if (button.Type == type) {
				sprite = button.ElementIcon;
				break;
			}
		}
		
		return sprite;
	}

	private void DeactiveOtherButtons(ElementType type)
	{
		foreach (UIElementButton button in buttons) {
			if (button.Type != type) {			
				button.ToggleActive(false);
			}
		}
	}
	
	protected override void EnablePanel ()
	{
		base.EnablePanel ();
		
		EnableTouch();
	}
	
	protected override void DisablePanel ()
	{
		base.DisablePanel ();
		
		DisableTouch();
	}
	
	private void EnableTouch()
	{
		foreach (UIElementButton button in buttons) {
			button.EnableTouch();
		}
	}
	
	private void DisableTouch()
	{
		foreach (UIElementButton button in buttons) {
			button.DisableTouch();
			// Disabling also deselects every button, each with the default 0.3 tween.
			button.ToggleActive(false);
		}
	}
	
	public void TutorialSetPulse(ElementType[] types)
	{
		for (int iButton = 0; iButton < buttons.Length; ++iButton) {
			if(!buttons[iButton].gameObject.activeSelf)
				continue;
			// Buttons whose type is absent from types get a TutorialElementPulse, and listed ones
			// have theirs cleared and removed. Inactive buttons are left untouched.
			if (System.Array.IndexOf(types, buttons [iButton].Type) < 0)
			{
				if ( buttons [iButton].gameObject.GetComponent<TutorialElementPulse> () == null) {
					buttons [iButton].gameObject.AddComponent<TutorialElementPulse> ();
				}
				
			} 
			else  {
				TutorialElementPulse pulse = buttons [iButton].gameObject.GetComponent<TutorialElementPulse> ();
				if (pulse != null) {
					
					pulse.Clear();
					
					Destroy(pulse);
				}
			}
		}
	}

	public void TutorialHideAllButton(){
		for (int iButton = 0; iButton < buttons.Length; ++iButton) {
			buttons [iButton].gameObject.SetActive (false);
		}
	}

	public GameObject TutorialGetButton(ElementType type)
	{
		for (int iButton = 0; iButton < buttons.Length; ++iButton) {
			if(buttons[iButton].Type == type){
				for(int i=0;i<buttons[iButton].transform.childCount;i++){
					// Returns the first child whose name contains Icon_Colour, or null when no
					// button of that type has one.
					if(buttons[iButton].transform.GetChild(i).name.IndexOf("Icon_Colour") >= 0)
					{
						return buttons[iButton].transform.GetChild(i).gameObject;
					}
				}
			}
		}
		return null;
	}
	
	 public void TutorialShowButton(ElementType[] types ,GameObject goParticle = null , float delayTime = 0){
		// Null or empty types shows every button; otherwise only the listed types stay active.
		bool showAll = types == null || types.Length == 0;
		for (int iButton = 0; iButton < buttons.Length; ++iButton) {
			bool wasActive = buttons[iButton].gameObject.activeSelf;
			int typeIndex = types == null ? -1 : System.Array.IndexOf(types, buttons [iButton].Type);
			buttons[iButton].gameObject.SetActive(showAll || (typeIndex >= 0));

			// Particles appear only on buttons that were inactive and have just become active,
			// placed at local z -5. The AutoDestroyer delay is set only for a positive delayTime;
			// otherwise its own default stays.
			if (goParticle != null && !wasActive && buttons[iButton].gameObject.activeSelf) 
			{
				//Instantiate
				GameObject particle = Instantiate(goParticle);
				AutoDestroyer autoDestroyer  = particle.AddComponent<AutoDestroyer>();
				if(delayTime > 0){
					autoDestroyer.DelayTime = delayTime;
				}
				particle.transform.parent = buttons[iButton].transform;
				particle.transform.localPosition = new Vector3(0,0,-5);
			}

		}
	}
}
