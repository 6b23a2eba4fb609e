/*
 * Keeps the ordered list of saved map IDs and builds the selection screen from it. Awake creates a
 * JSON save manager, reads the MapSelectionSaveData record, and puts one MapSelectionItem into
 * each slot transform in list order. Adding a map raises a counter to form the next "MapN" ID,
 * writes default data and loads the build level. Removing a map deletes its files, rewrites the
 * record and slides the later tiles down one slot. The isTweening flag blocks adding, remove mode
 * and clearing while these animations run, and the page dots and page count follow the ID count at
 * six per page.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;

[System.Serializable]
public class MapSelectionSaveData
{
	public string[] arMapID;
	/// <summary>
	/// This is raised for each new map and not lowered on delete, so a deleted map's ID is not
	/// issued again; -1 means no map was ever created.
	/// </summary>
	public int lastMapID = -1;
	public string lastChooseMapID = string.Empty;
}

public class MapSelectionManager : MonoBehaviour
{
	private const string MapSelectionSaveName = "MapSelectionSaveData";

	[SerializeField]
	private MapSelectionDots mapSelectionDots;
	[SerializeField]
	private GameObject mapItemPrefab;
	[SerializeField]
	private Transform[] mapItemPos;
	[SerializeField]
	private MapSelectionPageControl mapSelectionPageControl;
	[SerializeField]
	private City2MapInfo city2MapInfo;
	[SerializeField]
	private DPScrollView dpScrollView;
	[SerializeField]
	private Transform addButton;
	[SerializeField]
	private Transform removeButton;
	[SerializeField]
	private ZenvoRix.SoundPlayer soundPlayer;

	/// <summary>
	/// Entry i belongs to the tile under mapItemPos[i].
	/// </summary>
	private List<string> listMapID;
	private MapSelectionSaveData mapSelectionSaveData;
	[HideInInspector]
	public MapSelectionItem readyToRemoveItem;
	public SaveData.SaveDataManager saveDataManager;

	private bool isTweening;
	public bool IsTweening
	{
		get
		{
			return isTweening;
		}
	}

	void Awake()
	{
		saveDataManager = new SaveData.SaveDataManager(SaveData.DataSaveType.JSON);
		LoadSaveMaps();
	}

	private void OnDestroy()
	{
		DOTween.Kill(addButton);
	}

	public void ClearRemoveState()
	{
		if (isTweening == true)
		{
			return;
		}

		// The loop stops at the first empty slot, because tiles are kept packed from slot 0.
		for (int i = 0; i < listMapID.Count; i++)
		{
			var mapItem = mapItemPos[i].GetComponentInChildren<MapSelectionItem>();
			if (mapItem == null)
			{
				break;
			}
			mapItem.ClearRemoveState();
		}
	}

	public void BtnRemoveClick()
	{
		if (isTweening == true)
		{
			return;
		}

		soundPlayer.Play("Delete");
		for (int i = 0; i < listMapID.Count; i++)
		{
			var mapItem = mapItemPos[i].GetComponentInChildren<MapSelectionItem>();
			if (mapItem == null)
			{
				break;
			}
			mapItem.ReadyToRemove();
		}
	}

	public void BtnAddMapClick()
	{
		// The cap is one below DotCount * 6; for example, with 2 dots no map can be added past 11.
		if (listMapID.Count >= (mapSelectionDots.DotCount * 6) - 1)
		{
			return;
		}

		if (isTweening == true)
		{
			return;
		}

		// Nothing in this path clears the flag, because CreateNewMap goes on to load another
		// level.
		isTweening = true;
		soundPlayer.Play("Plus");
		addButton.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f, 7, 1f).OnComplete(() =>
		{
			CreateNewMap();
		});
	}

	public void SelectSaveMap(string mapID)
	{
		soundPlayer.Play("Select");
		// The current map is a fresh clone of the template with only its ID replaced.
		City2DataManager.CurrentMapInfo = city2MapInfo.Clone();
		City2DataManager.CurrentMapInfo.ID = mapID;

		mapSelectionSaveData.lastChooseMapID = mapID;
		SaveMapSelectionData();

		// Kills every running tween without completing it, tile wobbles included, before the scene
		// changes.
		DOTween.KillAll(false);
		City2Loader.LoadLevel(LevelType.Build);
	}

	public void TutorialSelectFirstMap()
	{
		if (listMapID.Count < 1)
		{
			CreateNewMap();
		}
		else
		{
			SelectSaveMap(listMapID[0]);
		}
	}

	public void RemoveSaveMap(string mapID)
	{
		soundPlayer.Play("Delete");
		saveDataManager.DeleteSaveData(mapID);
		// The screenshot is deleted under the same name that LoadScreenShot reads.
		saveDataManager.DeleteSaveData(mapID + "_Screenshot.png");

		listMapID.Remove(mapID);
		mapSelectionSaveData.arMapID = listMapID.ToArray();
		SaveMapSelectionData();

		UpdateRemoveButton();
		SetMapSelectionDotCount();

		// The removed tile's slot is now empty. Each empty slot pulls the tile from the next slot
		// into itself, so the gap moves up until the end of the list. For example, with A, B, C in
		// slots 0 to 2, removing B moves C into slot 1; at i = 2 the slot is empty and i equals
		// the count, so the loop stops.
		for (int i = 0; i <= listMapID.Count; i++)
		{
			var mapItem = mapItemPos[i].GetComponentInChildren<MapSelectionItem>();
			if (mapItem == null)
			{
				if (i == listMapID.Count)
				{
					break;
				}

				var nextMapItem = mapItemPos[i + 1].GetComponentInChildren<MapSelectionItem>();
				if (nextMapItem == null)
				{
					break;
				}

				nextMapItem.transform.parent = mapItemPos[i];
				// This call comes before isTweening is set, so only the first moved tile schedules
				// the reset; later moves in the same pass skip it. The 0.5 s delay matches the
				// slide time.
				RemoveMapSetTweening();
				isTweening = true;
				nextMapItem.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);
			}
		}
	}


	private void RemoveMapSetTweening()
	{
		if (isTweening == false)
		{
			StartCoroutine(City2Utils.DelayRun(() =>
			{
				isTweening = false;
			}, 0.5f));
		}
	}

	private void CreateNewMap()
	{
		City2DataManager.CurrentMapInfo = city2MapInfo.Clone();
		var defaultData = City2DataManager.GetDefaultData();
		// Default data with no unlock list is given one Empty entry.
		if (defaultData.listUnlockBuilding == null)
		{
			defaultData.listUnlockBuilding = new List<BuildingType>();
			defaultData.listUnlockBuilding.Add(BuildingType.Empty);
		}
		defaultData.mapInfo = City2DataManager.CurrentMapInfo;
		// Starting from -1, the first map is "Map0"; if lastMapID is 4, the new map is "Map5".
		mapSelectionSaveData.lastMapID++;
		defaultData.mapInfo.ID = "Map" + mapSelectionSaveData.lastMapID;

		listMapID.Add(defaultData.mapInfo.ID);
		saveDataManager.WriteSaveData(defaultData, defaultData.mapInfo.ID);

		mapSelectionSaveData.lastChooseMapID = defaultData.mapInfo.ID;
		mapSelectionSaveData.arMapID = listMapID.ToArray();
		SaveMapSelectionData();

		City2Loader.LoadLevel(LevelType.Build);
	}

	private void SaveMapSelectionData()
	{
		saveDataManager.WriteSaveData(mapSelectionSaveData, MapSelectionSaveName);
	}

	private void LoadSaveMaps()
	{
		saveDataManager.ReadSaveData<MapSelectionSaveData>(MapSelectionSaveName, out mapSelectionSaveData);
		// A null result is replaced by a default record with lastMapID -1.
		if (mapSelectionSaveData == null)
		{
			mapSelectionSaveData = new MapSelectionSaveData();
		}

		// Either marker means nothing is saved, so the list starts empty and no tiles are built.
		if (mapSelectionSaveData.lastMapID == -1 || mapSelectionSaveData.arMapID == null)
		{
			listMapID = new List<string>();
			SetMapSelectionDotCount();
			UpdateRemoveButton();
			return;
		}

		listMapID = new List<string>(mapSelectionSaveData.arMapID);
		SetMapSelectionDotCount();

		LoadMapItems();
		UpdateRemoveButton();
		// With five or fewer maps, swiping is switched off.
		if (listMapID.Count <= 5)
		{
			dpScrollView.enabled = false;
		}
	}

	private void UpdateRemoveButton()
	{
		removeButton.gameObject.SetActive(listMapID.Count > 0);
	}

	private void LoadMapItems()
	{
		for (int i = 0; i < listMapID.Count; i++)
		{
			var mapSelectionItem = Instantiate(mapItemPrefab).GetComponent<MapSelectionItem>();
			mapSelectionItem.transform.parent = mapItemPos[i];
			mapSelectionItem.transform.localPosition = Vector3.zero;

			mapSelectionItem.mapID = listMapID[i];
			mapSelectionItem.mapSelectionManager = this;
			mapSelectionItem.dpScrollViewChild.dpScrollView = dpScrollView;
			mapSelectionItem.LoadScreenShot();
		}
	}

	private void SetMapSelectionDotCount()
	{
		// Integer division gives 0 to 5 maps: 0 dots and 1 page, and 6 to 11 maps: 1 dot and 2
		// pages.
		mapSelectionDots.SetCount(listMapID.Count / 6);
		mapSelectionPageControl.SetPageCount(1 + (listMapID.Count / 6));
	}
}
