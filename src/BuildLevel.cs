using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

/// <summary>
/// The town level: loads the chosen town and starts its grid, registry, characters and UI.
/// </summary>
public class BuildLevel : GameLevel
{
	[SerializeField]
	private City2GridManager gridManager;
	[SerializeField]
	private City2ObjectUnlockHelper unlockHelper;
	[SerializeField]
	private City2CharacterManager characterManager;
	[SerializeField]
	private City2CameraController cameraController;
	[SerializeField]
	private RolePlayScene rolePlayScene;

	public City2Builder city2Builder;

	private City2SaveData saveData;

	/// <summary>
	/// The enterable building whose bubble is showing, if any.
	/// </summary>
	public static RolePlayBuilding BubbleRPMBuilding { get; set; }

	protected override void InitializeLevel()
	{
		City2MapInfo mapInfo = City2DataManager.CurrentMapInfo;
		if (mapInfo == null
			|| !new global::SaveData.SaveDataManager(global::SaveData.DataSaveType.JSON).ReadSaveData(mapInfo.ID, out saveData)
			|| saveData == null)
		{
			saveData = City2DataManager.GetDefaultData();
			saveData.mapInfo = mapInfo;
		}
		if (saveData.listUnlockBuilding == null)
			saveData.listUnlockBuilding = new List<BuildingType>();
		City2DataManager.UnlockBuildings = saveData.listUnlockBuilding;

		gridManager.Initialize();
		unlockHelper.Initialize();
		City2DataManager.BuildingRecorder = new City2BuildingRecorder(unlockHelper);
		characterManager.Initilaize(gridManager, unlockHelper, cameraController);
		characterManager.EnterRolePlayScene = EnterRolePlayScene;
		rolePlayScene.Initilaize(cameraController, GoToMapScene);
		city2Builder = new City2Builder();

		cameraController.SetCameraData(saveData.cameraData);
		City2EnvironmentManager.Initialize(saveData.environmentData);

		City2Loader.TryLoadUI(OnUILoaded);

		BuildingModelCreater creater = new BuildingModelCreater();
		City2SaveDataConverter converter = new City2SaveDataConverter();
		foreach (BuildingData data in saveData.buildingDatas)
		{
			creater.BuildBuilding(data.buildingType, converter.GetTilesByIndex(data.tiles), data.orientation, true);
		}
	}

	/// <summary>
	/// A "City2UI" scene loaded over the town is initialised here; its element drops, buttons and
	/// held buttons come to this level.
	/// </summary>
	private void OnUILoaded(Scene scene)
	{
		if (City2UI.Instance == null)
		{
			FindObjectOfType<City2UI>().Initialize();
		}
		City2UI.Instance.OnElementRelease += OnElementRelease;
		City2UI.Instance.OnUIButton += OnUIButton;
		City2UI.Instance.OnUIButtonTouching += OnUIButtonTouching;
		City2UI.Instance.SetUITime(City2EnvironmentManager.IsDay);

		characterManager.AnimalManagerHelper.SpawnUIAnimals(saveData.listUnlockBuilding);
		foreach (CharacterData data in saveData.characterDatas)
		{
			characterManager.AnimalManagerHelper.SpawnAnimalByCharacterData(data);
		}
	}

	protected override void StartLevel()
	{
		City2MusicPlayer.PlayMusic(MusicType.BuildMode);
		City2MusicPlayer.ToggleDayNight(City2EnvironmentManager.IsDay);
		ShowMapUI();
		TutorialManager.Instance.StartTutorial();
	}

	private void ShowMapUI()
	{
		City2UI.Instance.ShowPanel(UIPanelType.Main);
		City2UI.Instance.ShowPanel(UIPanelType.Element, true);
		City2UI.Instance.ShowPanel(UIPanelType.Animal);
		City2UI.Instance.ShowButton(UIButtonType.Home);
		City2UI.Instance.ShowButton(UIButtonType.Time);
		City2UI.Instance.ShowButton(UIButtonType.LeftRotate);
		City2UI.Instance.ShowButton(UIButtonType.RightRotate);
		City2UI.Instance.ShowButton(UIButtonType.Encyclopedia);
	}

	/// <summary>
	/// A building is entered: its bubble, the map's UI and the traffic go away while the interior
	/// is shown (RolePlayScene turns the traffic back on when leaving).
	/// </summary>
	private void EnterRolePlayScene(City2Building building, City2Animal animal)
	{
		if (BubbleRPMBuilding != null)
		{
			BubbleRPMBuilding.BubbleHelper.StopRPMBuildingBubble();
		}
		City2UI.Instance.HideAllPanels();
		City2UI.Instance.HideAllButtons();
		characterManager.ToggleVehiclesParent(false);
		rolePlayScene.StartScene(building, animal);
	}

	/// <summary>
	/// Back from an interior: the build-mode music and the map's UI again.
	/// </summary>
	private void GoToMapScene()
	{
		City2MusicPlayer.PlayMusic(MusicType.BuildMode);
		ShowMapUI();
	}

	/// <summary>
	/// An element dropped over the town builds on the tile under that finger; dropped over the UI
	/// it does nothing.
	/// </summary>
	private void OnElementRelease(ElementType type, int fingerId)
	{
		Vector3 position = DPInput.GetTouch(fingerId).touchPosition;
		if (!City2UI.Instance.IsOnUI(position))
		{
			city2Builder.Build(position, type);
		}
	}

	private void OnUIButton(UIButtonType type)
	{
		if (type == UIButtonType.Time)
		{
			bool day = !City2EnvironmentManager.IsDay;
			City2UI.Instance.SetUITime(day);
			City2MusicPlayer.ToggleDayNight(day);
			City2EnvironmentManager.SwitchTime(day, 2.0f);
		}
		else if (type == UIButtonType.Home)
		{
			SaveData(true);
			City2Loader.LoadLevel(LevelType.SplashScreen);
		}
	}

	private void OnUIButtonTouching(UIButtonType type)
	{
		if (type == UIButtonType.LeftRotate)
		{
			cameraController.RotateCamera(1.0f);
		}
		else if (type == UIButtonType.RightRotate)
		{
			cameraController.RotateCamera(-1.0f);
		}
	}

	/// <summary>
	/// Writes the town to its save file, and a picture of the screen beside it for the town's
	/// button on the title.
	/// </summary>
	public void SaveData(bool withScreenshot)
	{
		City2SaveDataConverter converter = new City2SaveDataConverter();
		List<BuildingData> buildingDatas = new List<BuildingData>();
		foreach (City2Building building in City2DataManager.BuildingRecorder.GetBuildings())
		{
			buildingDatas.Add(converter.ConvertBuildingToData(building));
		}
		saveData.buildingDatas = buildingDatas.ToArray();

		List<CharacterData> characterDatas = new List<CharacterData>();
		foreach (City2Animal animal in characterManager.CharactorObjectPool.GetAllEnableAnimalsOnMapScene())
		{
			characterDatas.Add(converter.ConvertAnimalToData(animal));
		}
		saveData.characterDatas = characterDatas.ToArray();
		saveData.cameraData = cameraController.GetCameraData();

		global::SaveData.SaveDataManager saveDataManager = new global::SaveData.SaveDataManager(global::SaveData.DataSaveType.JSON);
		saveDataManager.WriteSaveData(saveData, saveData.mapInfo.ID);
		if (withScreenshot)
		{
			Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
			screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			screenshot.Apply();
			File.WriteAllBytes(saveDataManager.RootPath + saveData.mapInfo.ID + "_Screenshot.png", screenshot.EncodeToPNG());
		}
	}

	/// <summary>
	/// Puts the tutorial's animal on the building the tutorial built.
	/// </summary>
	public void TutorialAnimalPutOnBuilding(City2Animal animal)
	{
		City2UI.Instance.HideAllPanels();
		City2UI.Instance.HideAllButtons();
		characterManager.ToggleVehiclesParent(false);
	}
}
