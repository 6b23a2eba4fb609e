/*
 * Serializable records for one saved city: map info, placed buildings (type, orientation and tile
 * indices), characters (attached items and position), weather, camera and unlocked building types.
 * City2SaveDataConverter turns live buildings and animals into these records and maps tile indices
 * back to grid tiles.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class City2SaveData
{
	public	City2MapInfo				mapInfo;

	public	BuildingData[]				buildingDatas;
	
	public	CharacterData[]				characterDatas;

	public	EnvironmentData				environmentData;

	public	CameraData					cameraData;

	public List<BuildingType> listUnlockBuilding;
}

[System.Serializable]
public class BuildingData
{
	public	BuildingType				buildingType;

	public	BuildingOrientation			orientation;

	public	TileIndex[]					tiles;
}

[System.Serializable]
public class CharacterData
{
	public CharactorType charactorType;

	public int indexOfCurrentType;

	/// <summary>
	/// AttachPointTypes and ItemTypes are parallel arrays: entry i of one pairs with entry i of the
	/// other.
	/// </summary>
	public AnimalAttachPointType[] AttachPointTypes;

	public RPMItemType[] ItemTypes;

	public Vector3 Pos;
}
[System.Serializable]
public class EnvironmentData
{
	public	float				rainValue;
	public	bool				rainning;
	public float startTime = 7.0f;
	public float rainCountdown = -1f;
}

[System.Serializable]
public class CameraData
{
	public Vector3 cameraPosition;
	public Vector3 cameraRotation;
	public float cameraZoom = 140f;
}

public class City2SaveDataConverter
{
	public BuildingData	ConvertBuildingToData(City2Building building)
	{
		BuildingData data = new BuildingData()
		{
			buildingType = building.Type,
			tiles = GetIndexByTile(building.Tiles),
			orientation = building.buildingOrientation
		};

		return data;
	}

	public CharacterData ConvertAnimalToData(City2Animal animal)
	{
		CharacterData data = new CharacterData();

		// The dictionary is flattened into the two parallel arrays in enumeration order, because
		// JsonUtility and XmlSerializer cannot store a Dictionary.
		Dictionary<AnimalAttachPointType, RPMItemType> itemList = animal.GetAttachedItem();

		data.AttachPointTypes = new AnimalAttachPointType[itemList.Count];
		data.ItemTypes = new RPMItemType[itemList.Count];

		int count = 0;

		foreach (KeyValuePair<AnimalAttachPointType, RPMItemType> kvp in itemList)
		{
			data.AttachPointTypes[count] = kvp.Key;
			data.ItemTypes[count] = kvp.Value;

			count++;
		}
		data.charactorType = animal.Type;
		data.indexOfCurrentType = animal.IndexOfCurrentType;

		data.Pos = animal.transform.position;

		return data;
	}
	TileIndex[]	GetIndexByTile(City2Tile[] tiles)
	{
		TileIndex[]	indexArray = new TileIndex[tiles.Length];

		for (int i = 0; i < indexArray.Length; i++)
		{
			// Only each tile's index is stored; GetTilesByIndex looks the tiles up again on load.
			indexArray[i] = tiles[i].Index;
		}

		return indexArray;
	}

	/// <summary>
	/// Gets the tiles by index.
	/// </summary>
	/// <returns>The tiles by index.</returns>
	/// <param name="indexArray">Index array.</param>
	public	City2Tile[]	GetTilesByIndex(TileIndex[] indexArray)
	{
		City2Tile[]	tilesArray = new City2Tile[indexArray.Length];

		for (int i = 0; i < indexArray.Length; i++)
		{
			// Slot i gets whatever TryGetTile outputs for index i, and its bool result is not
			// checked, so the array keeps one slot per index in the same order.
			City2GridManager.TryGetTile(indexArray[i], out tilesArray[i]);
		}

		return tilesArray;
	}

	public CharacterData ConvertCharacterToData(City2Animal animal){

		return null;
	}
}
