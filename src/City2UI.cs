/*
 * Holds the single live UI root for the city scene and relays input from its child buttons and
 * panels to listeners through its public actions. Initialize must run first: it claims the static
 * Instance, gathers every City2UIButton and UIPanel below it into the arrays that all lookups
 * scan, wires button and element-panel callbacks into OnUIButton, OnUIButtonTouching,
 * OnElementChosen and OnElementRelease, and leaves everything hidden. Callers then show and hide
 * buttons and panels by enum type. The animal-bar helpers forward to the animals panel once it and
 * its bar exist. The platform back button is handled by closing the topmost visible layer.
 */
using UnityEngine;

public class City2UI : MonoBehaviour
{
	[SerializeField]
	private EncyclopediaManager encyclopediaManager;
	
	[SerializeField]
	private TutorialRotationPanel tutorialRotationPanel;
	
	[SerializeField]
	public Transform UIAnimalParent;
	
	[HideInInspector]
	public bool InIntroScene;

	public System.Action<UIButtonType> OnUIButton;
	public System.Action<UIButtonType> OnUIButtonTouching;
	public System.Action<ElementType> OnElementChosen;
	public System.Action<ElementType, int> OnElementRelease;

	private City2UIButton[] buttonTable;
	private UIPanel[] panels;
	
	private UIAnimalsPanel animalsPanel;

	public UIAnimalsPanel AnimalsPanel {
		get {
			return this.animalsPanel;
		}
	}

	public static City2UI Instance { get; private set; }

	public Camera UICamera { get; private set; }

	public void Initialize()
	{
		// 記錄 Instance
		if (City2UI.Instance == null) {
			City2UI.Instance = this;
		} else {
			// A second copy destroys its own GameObject and stops here, so only the first instance
			// builds the button and panel tables.
			Destroy(this.gameObject);
			return;
		}

		// 收集相關物件
		this.UICamera = this.GetComponentInChildren<Camera>();
		
		// Buttons must be gathered before HideAllButtons or any GetButton call, since those
		// methods iterate this array and have nothing to scan until Initialize has run.
		this.buttonTable = this.GetComponentsInChildren<City2UIButton>();
		
		foreach (City2UIButton button in this.buttonTable) {
			button.OnUIButtonTonch += OnButtonTouch;
			
			// Only touching buttons report a held press, so only they are wired to
			// OnButtonTouching.
			if (button is City2UITouchingButton) {
				(button as City2UITouchingButton).OnUIButtonTouching += OnButtonTouching;
			}
		}
		
		// Unsubscribed in OnDestroy. A second copy, destroyed above, also runs OnDestroy and removes a
		// handler it never added, which does not affect the handler held by the live instance.
		City2AndroidBackButton.Instance.OnAndroidBackButtonTouch += OnAndroidBackButtonTouch;
		
		// Each panel runs its own Initialize before the element and animal panels receive their
		// callbacks and camera.
		this.panels = this.GetComponentsInChildren<UIPanel>();
		
		foreach (UIPanel panel in this.panels) {
			panel.Initialize();
		}
		
		// Requires a child panel whose type is Element and which is a UIElementPanel.
		InitiaizeElementPanel();
		
		InitializeUIAnimalPanel();

		// 初始狀態全部按鈕與面板皆不顯示
		this.HideAllButtons();

		this.HideAllPanels();
	}

	private void OnDestroy()
	{
		City2AndroidBackButton.Instance.OnAndroidBackButtonTouch -= OnAndroidBackButtonTouch;
		
		if (City2UI.Instance == this) {
			City2UI.Instance = null;
		}
	}
	
	private void InitiaizeElementPanel()
	{
		(GetPanel(UIPanelType.Element) as UIElementPanel).Initilaize(HandleOnElementChosen, HandleOnElememtRelease);
	}
	
	private void InitializeUIAnimalPanel()
	{
		// UICamera is collected earlier in Initialize so that it can be handed to the animal panel
		// here.
		animalsPanel = GetPanel(UIPanelType.Animal) as UIAnimalsPanel;
		animalsPanel.InitilaizeUIAnimalPanel(UICamera);
	}

	public void ShowButton(UIButtonType type)
	{
		this.GetButton(type).Show();
	}

	public void HideButton(UIButtonType type)
	{
		this.GetButton(type).Hide();
	}

	public void ShowButtonHint(UIButtonType type, float delay = 0.0f)
	{
		this.GetButton(type).ShowHint(delay);
	}

	public void StopButtonHint(UIButtonType type)
	{
		this.GetButton(type).StopHint();
	}

	public void ShowPanel(UIPanelType type, bool moveOut = false, bool autoBack = false, float delay = 0.0f)
	{
		// A type with no matching panel is ignored.
		UIPanel panel = this.GetPanel(type);
		
		if (panel != null)
			panel.ShowPanel(moveOut, autoBack, delay);
	}

	public void HidePanel(UIPanelType type)
	{
		UIPanel panel = this.GetPanel(type);
		
		if (panel != null)
			panel.HidePanel();
	}

	public void HideAllPanels()
	{
		foreach (UIPanel panel in this.panels) {
			panel.HidePanel();
		}
	}

	/// <summary>
	/// Linear scan that returns the first panel with a matching Type, or null; when two panels
	/// share a type, the earlier child wins.
	/// </summary>
	public UIPanel GetPanel(UIPanelType type)
	{
		UIPanel returnPanel = null;

		foreach (UIPanel panel in this.panels) {
			if (panel.Type == type) {
				returnPanel = panel;
				break;
			}
		}

		return returnPanel;
	}

	/// <summary>
	/// Same first-match scan as GetPanel, over the buttons; returns null when no button has the
	/// type.
	/// </summary>
	public City2UIButton GetButton(UIButtonType type)
	{
		City2UIButton returnButton = null;

		foreach (City2UIButton button in this.buttonTable) {
			if (button.Type == type) {
				returnButton = button;
				break;
			}
		}

		return returnButton;
	}

	public void HideAllButtons()
	{
		foreach (City2UIButton button in this.buttonTable) {
			button.Hide();
		}
	}

	private void OnButtonTouch(UIButtonType type)
	{
		if (this.OnUIButton != null) {
			this.OnUIButton(type);
		}
	}

	private void OnButtonTouching(UIButtonType type)
	{
		if (this.OnUIButtonTouching != null) {
			this.OnUIButtonTouching(type);
		}
		// After the held press is relayed, an AdsManager2 call runs on every invocation, which for
		// a held button is every frame once its start delay has passed.
		AdsManager2.Instance.playPlaqueAds (null, "",AdsManager2.PLAQUE_TYPE_INDEX.PLAQUE_INDEX3);
	}

	/// <summary>
	/// Casts a ray of unbounded length from the UI camera through the screen point, tested only
	/// against the City2Layer.UI mask; hitting any UI collider counts.
	/// </summary>
	public bool IsOnUI(Vector3 position)
	{
		Ray ray = this.UICamera.ScreenPointToRay(position);
		RaycastHit hit;
		return Physics.Raycast(ray, out hit, Mathf.Infinity, City2Layer.UI);
	}

	/// <summary>
	/// Expects the Time button to be a UITimeButton; SwitchTime is passed a value of 2.0.
	/// </summary>
	public void SetUITime(bool day)
	{
		(this.GetButton(UIButtonType.Time) as UITimeButton).SwitchTime(day, 2.0f);
	}
	
	private void HandleOnElementChosen(ElementType type)
	{
		if (this.OnElementChosen != null) {
			this.OnElementChosen(type);
		}
	}
	
	private void HandleOnElememtRelease(ElementType type, int fingerId)
	{
		if(this.OnElementRelease != null){
			this.OnElementRelease(type,fingerId);
		}
	}

	/// <summary>
	/// Each animal-bar helper does nothing, or returns false, while the animals panel or its bar is
	/// missing.
	/// </summary>
	public void InitializeUIAnimal(City2Animal animal)
	{
		if (animalsPanel != null && animalsPanel.UIAnimalBar != null)
		{
			animalsPanel.UIAnimalBar.SetUIAnimalConfigurations(animal,UIAnimalParent);
		}
	}
	
	public void SortingAllUIAnimalOnBar(City2Animal animal = null)
	{
		if (animalsPanel != null && animalsPanel.UIAnimalBar != null)
		{
			animalsPanel.UIAnimalBar.SortingAllUIAnimals(animal);
		}
	}
	
	public bool IsTriggerAnimalPanel(Vector3 screenPos)
	{
		if (animalsPanel != null && animalsPanel.UIAnimalBar != null)
		{
			return animalsPanel.UIAnimalBar.HasTriggeredAnimalPanel(screenPos);
		}
		
		return false;
	}
	
	public bool IsInAnimalUIContainer(Vector3 screenPos)
	{
		if (animalsPanel != null && animalsPanel.UIAnimalBar != null)
		{
			return animalsPanel.UIAnimalBar.HasDetectedBar(screenPos);
		}
		
		return false;
	}
	
	public void UpdateSpaceLeftForAnimalInBuilding(int spaceLeft)
	{
		if (animalsPanel != null && animalsPanel.UIAnimalBar != null)
		{
			animalsPanel.SetSpriteByLeftSpaceInBuilding(spaceLeft);	
		}
	}
	
	public void ToogleLeftSpaceSpriteRenderer(bool on)
	{
		if (animalsPanel != null && animalsPanel.UIAnimalBar != null)
		{
			animalsPanel.ToggleSpriteRendererForAnimalNum(on);	
		}		
	}

	/// <summary>
	/// Handles the back button by priority. A visible Back button is pressed first; failing that,
	/// an open encyclopedia or tutorial rotation panel is closed. Otherwise the Main panel's state
	/// decides: in Normal the Home button is pressed if visible, and in Show the panel is shown
	/// again with moveOut and autoBack set.
	/// </summary>
	private void OnAndroidBackButtonTouch()
	{
		City2UIButton button = GetButton(UIButtonType.Back);
		
		if (button != null && button.InScreen) {
			button.TouchByAndroidBackButton();
		} else if (encyclopediaManager != null && encyclopediaManager.InScreen) {
			encyclopediaManager.Close();
		} else if (tutorialRotationPanel != null && tutorialRotationPanel.InScreen) {
			tutorialRotationPanel.Close();
		} else {
			UIPanel mainPanel = GetPanel(UIPanelType.Main);
			
			// Any other Main panel state leaves the back press unhandled.
			if (mainPanel.CurrentState == UIPanel.UIPanelState.Normal) {
				button = GetButton(UIButtonType.Home);
				
				if (button != null && button.InScreen) {
					button.TouchByAndroidBackButton();
				}
			} else if (mainPanel.CurrentState == UIPanel.UIPanelState.Show) {
				mainPanel.ShowPanel(true, true);
			}
		}
	}
}
