using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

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
		city2Builder = new City2Builder();

		City2Loader.TryLoadUI(OnUILoaded);
	}

	private void OnUILoaded(Scene scene)
	{
		characterManager.AnimalManagerHelper.SpawnUIAnimals(saveData.listUnlockBuilding);
		// TODO: The town: grid, building with elements, roads and rails that connect, the building registry, saving the town
		// (rebuild the saved buildings and animals, hand the element palette to the builder)
	}

	protected override void StartLevel()
	{
		City2MusicPlayer.PlayMusic(MusicType.BuildMode);
		// TODO: The town's UI and camera: element palette, buttons, day and night, Home, the camera
		// TODO: The tutorials: the first building, the first animal, the element palette
	}

	/// <summary>
	/// Writes the town to its save file.
	/// </summary>
	public void SaveData(bool withScreenshot)
	{
		// TODO: The town: grid, building with elements, roads and rails that connect, the building registry, saving the town
	}

	/// <summary>
	/// Puts the tutorial's animal on the building the tutorial built.
	/// </summary>
	public void TutorialAnimalPutOnBuilding(City2Animal animal)
	{
		// TODO: The tutorials: the first building, the first animal, the element palette
	}
}
