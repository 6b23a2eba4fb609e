using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the tutorials of the town and their saved progress. The progress is also read statically,
/// from the saved file, where no TutorialManager exists (the title screen).
/// </summary>
public class TutorialManager : MonoBehaviour
{
	// The one name of the tutorials' save file, under SaveDataManager's JSON folder.
	private const string SaveFileName = "Tutorial.json";

	public TutorialSaveData tutorialSaveData;

	public City2CameraController cameraController;

	public RolePlayScene rolePlayScene;

	public RPMItem hat;

	public BuildLevel mapScene;

	// The element tutorial's steps, in order: each shows its elements and ends after its count of builds.
	[SerializeField]
	private TutorialElementStep[] elementSteps;

	// The sparkle put on an element button as its step shows it.
	[SerializeField]
	private GameObject elementParticle;

	// Seconds the hippo stands by the first building before it goes in, and in the house with its hat
	// before it walks out.
	[SerializeField]
	private float goToRPMDelay = 2.0f;

	[SerializeField]
	private float walkOutDelay = 2.0f;

	private UIElementPanel elementPanel;

	private List<ElementType> triedElements = new List<ElementType>();

	private int elementBuilds;

	private TutorialBM tutorialBM;

	private TutorialAnimal tutorialAnimal;

	public static TutorialManager Instance { get; private set; }

	public static bool IsBMFinished {
		get {
			return CurrentSaveData.BMState == TutorialState.finish;
		}
	}

	public static bool IsAnimalFinished {
		get {
			return CurrentSaveData.AnimalState == TutorialState.finish;
		}
	}

	public static bool IsElementFinished {
		get {
			return CurrentSaveData.ElementState == TutorialState.finish;
		}
	}

	/// <summary>
	/// The live instance's data when there is one, else what is saved.
	/// </summary>
	private static TutorialSaveData CurrentSaveData {
		get {
			if (Instance != null && Instance.tutorialSaveData != null) {
				return Instance.tutorialSaveData;
			}

			return LoadTutorialData();
		}
	}

	private static TutorialSaveData LoadTutorialData()
	{
		TutorialSaveData data;

		if (!new SaveData.SaveDataManager(SaveData.DataSaveType.JSON).ReadSaveData(SaveFileName, out data) || data == null) {
			data = new TutorialSaveData();
		}

		return data;
	}

	void Awake()
	{
		if (Instance != null && Instance != this) {
			Destroy(this.gameObject);
			return;
		}

		Instance = this;

		this.tutorialSaveData = LoadTutorialData();

		this.tutorialBM = new TutorialBM();
		this.tutorialBM.InitTutorial();

		this.tutorialAnimal = new TutorialAnimal();
		this.tutorialAnimal.InitTutorial();
	}

	/// <summary>
	/// Runs, as the town starts, each tutorial that is not finished: the first building, then the
	/// first animal, then the element steps.
	/// </summary>
	public void StartTutorial()
	{
		StartCoroutine(RunTutorials());
	}

	private IEnumerator RunTutorials()
	{
		if (!this.tutorialBM.IsFinished) {
			this.tutorialBM.StartTutorial();
			yield return new WaitForSeconds(this.goToRPMDelay);

			this.tutorialBM.GoToRPM();
			while (RolePlayScene.CurrentHouse == null) {
				yield return null;
			}
			yield return new WaitForSeconds(this.walkOutDelay);

			this.tutorialBM.WalkOut();
			while (!this.tutorialBM.IsFinished) {
				yield return null;
			}
		}

		if (!this.tutorialAnimal.IsFinished) {
			this.tutorialAnimal.StartTutorial();
			while (this.tutorialAnimal.IsAnimating) {
				yield return null;
			}
		}

		if (this.tutorialSaveData.ElementState != TutorialState.finish) {
			yield return RunElementSteps();
		}
	}

	/// <summary>
	/// Each step shows only its elements; those not chosen yet pulse. Live builds count towards the
	/// step's end. At the end every element shows again, still.
	/// </summary>
	private IEnumerator RunElementSteps()
	{
		this.elementPanel = (UIElementPanel)City2UI.Instance.GetPanel(UIPanelType.Element);
		this.elementPanel.OnElementChosenForTutorial += HandleOnElementChosenForTutorial;
		BuildingModelCreater.OnFinshReplaceAndBuildBuilding += CountElementBuild;

		this.tutorialSaveData.ElementState = TutorialState.start;
		this.elementPanel.TutorialHideAllButton();

		for (int i = 0; i < this.elementSteps.Length; i++) {
			this.elementPanel.TutorialShowButton(this.elementSteps[i].elementTypes, this.elementParticle);
			this.elementPanel.TutorialSetPulse(this.triedElements.ToArray());

			this.elementBuilds = 0;
			while (this.elementBuilds < this.elementSteps[i].buildCountToFinish) {
				yield return null;
			}
		}

		this.elementPanel.OnElementChosenForTutorial -= HandleOnElementChosenForTutorial;
		BuildingModelCreater.OnFinshReplaceAndBuildBuilding -= CountElementBuild;

		this.elementPanel.TutorialShowButton(null);
		this.elementPanel.TutorialSetPulse((ElementType[])System.Enum.GetValues(typeof(ElementType)));

		this.tutorialSaveData.ElementState = TutorialState.finish;
		SaveTutorialData();
	}

	private void HandleOnElementChosenForTutorial(ElementType type)
	{
		if (type != ElementType.None && !this.triedElements.Contains(type)) {
			this.triedElements.Add(type);
			this.elementPanel.TutorialSetPulse(this.triedElements.ToArray());
		}
	}

	private void CountElementBuild(BuildingType type, Transform building, bool isFromSaveData, bool wasUnlocked)
	{
		if (!isFromSaveData) {
			this.elementBuilds++;
		}
	}

	void OnDestroy()
	{
		BuildingModelCreater.OnFinshReplaceAndBuildBuilding -= CountElementBuild;

		if (Instance == this) {
			Instance = null;
		}
	}

	public void SaveTutorialData()
	{
		new SaveData.SaveDataManager(SaveData.DataSaveType.JSON).WriteSaveData(this.tutorialSaveData, SaveFileName);
	}

	/// <summary>
	/// The camera no longer pans, zooms or turns with the child's fingers.
	/// </summary>
	public void LockCamera()
	{
		this.cameraController.enabled = false;
	}

	/// <summary>
	/// The camera follows the fingers again; with showRotateButtons, the rotate buttons come back too.
	/// </summary>
	public void UnlockCamera(bool showRotateButtons)
	{
		this.cameraController.enabled = true;

		if (showRotateButtons) {
			City2UI.Instance.ShowButton(UIButtonType.LeftRotate);
			City2UI.Instance.ShowButton(UIButtonType.RightRotate);
		}
	}

	/// <summary>
	/// The first building's tutorial is over: the hippo lives on by itself and the buttons it hid come back.
	/// </summary>
	public void TutorialBMFinishCallback(City2Animal animal)
	{
		animal.enabled = true;

		UnlockCamera(true);
		City2UI.Instance.ShowButton(UIButtonType.Time);
	}
}
