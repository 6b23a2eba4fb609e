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

		// TODO: The tutorials: the first building, the first animal, the element palette
		// (run tutorialBM, tutorialAnimal and the element steps as the town starts and the child plays).
	}

	void OnDestroy()
	{
		if (Instance == this) {
			Instance = null;
		}
	}

	public void SaveTutorialData()
	{
		new SaveData.SaveDataManager(SaveData.DataSaveType.JSON).WriteSaveData(this.tutorialSaveData, SaveFileName);
	}

	public void LockCamera()
	{
		// TODO: The tutorials: the first building, the first animal, the element palette
	}

	public void UnlockCamera(bool flag)
	{
		// TODO: The tutorials: the first building, the first animal, the element palette
	}

	public void TutorialBMFinishCallback(City2Animal animal)
	{
		// TODO: The tutorials: the first building, the first animal, the element palette
	}
}
