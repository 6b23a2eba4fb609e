/*
 * Maps building, character, RPM item and attachable vehicle types to prefabs through a lazily
 * loaded singleton. The first read of Instance loads the ObjectHelper prefab from Resources and
 * builds four lookups from its serialized arrays, so any static entry point triggers that setup
 * before its first query. Building, character and item lookups return a new instantiated copy,
 * while the vehicle lookup returns the stored prefab reference. Missing types are logged as errors
 * and reported by a false result.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// InitializeBuildingPrefabs flattens every group into one type-keyed dictionary, so groupName
/// plays no part in lookups. Each prefab must carry a City2Building component, whose Type becomes
/// the key.
/// </summary>
[System.Serializable]
public class BuildingGroup
{
    public string groupName;
    public GameObject[] prefabGroup;
}

/// <summary>
/// Holds the variants of one character type. The type is read from the first element only, so the
/// array must be non-empty and all variants share that type. MaxCount becomes the per-type cap.
/// </summary>
[System.Serializable]
public class CharactorProperty
{
    public City2Charactor[] prefabCharactor;
    public int MaxCount;
}

[System.Serializable]
public class CharactorGroup
{
    public string groupName;
    public CharactorProperty[] propertise;
}

/// <summary>
/// Pairs a character type with the vehicle prefab returned for it.
/// </summary>
[System.Serializable]
public class AttachableVehicleProperty
{
    public CharactorType vehicleType;
    public GameObject vehicleObject;
}

public class City2ObjectHelper : MonoBehaviour
{
    /// <summary>
    /// Set by the Instance getter and cleared in OnDestroy, so the next access loads it again.
    /// </summary>
    private static City2ObjectHelper instance;

    [SerializeField]
    private BuildingGroup[] buildingGroups;

    [SerializeField]
    private CharactorGroup[] charactorGroups;

    [SerializeField]
    private GameObject[] itemPrefabs;
    
    [SerializeField]
    private AttachableVehicleProperty[] attachableVehicles;

    private Dictionary<BuildingType, GameObject> buildingPrefabDictionary;
    /// <summary>
    /// Each type maps to all of its variants, and GetCharactorPrefab picks one at random per call.
    /// </summary>
    private Dictionary<CharactorType, List<GameObject>> charactorPrefabDictionary;
    /// <summary>
    /// Caps for Car are already divided by the device-quality factor when stored here.
    /// </summary>
    private Dictionary<CharactorType, int> charactorMaxCountPerTypeDictionary;
    private Dictionary<RPMItemType, GameObject> rpmItemPrefabDictionary;
    private Dictionary<CharactorType, GameObject> attachableVehiclePrefabDictionary;

    /// <summary>
    /// Resources.Load returns the component on the prefab asset rather than a scene object, so the
    /// dictionaries live on that asset component. The asset must exist at Prefabs/ObjectHelper.
    /// </summary>
    private static City2ObjectHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<City2ObjectHelper>("Prefabs/ObjectHelper");
                // The dictionaries stay null until this runs, so every lookup depends on it.
                instance.TryInitialize();
            }

            return instance;
        }
    }

    public static CharactorGroup[] CharactorGroups
    {
        get
        {
            return Instance.charactorGroups;
        }
    }

    /// <summary>
    /// When called from Instance, instance already equals this, so the guard passes and the four
    /// lookups are built. Another object reaching here while an instance is set destroys its own
    /// GameObject instead.
    /// </summary>
    private void TryInitialize()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        InitializeBuildingPrefabs();
        InitializeCharactorPrefabs();
        InitializeRPMItemPrefabs();
        InitializeAttachableVehiclePrefabs();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static bool TryGetMapSceneBuildingByType(BuildingType type, out GameObject buildingObject)
    {
        return Instance.GetMapSceneBuildingByType(type, out buildingObject);
    }

    public static bool TryGetMapSceneCharactorByType(CharactorType type, out GameObject charactorObject)
    {
        return Instance.GetMapSceneCharactorByType(type, out charactorObject);
    }

    public static bool TryGetEachCharactorMaxCountByType(CharactorType type, out int maxCountPerType)
    {
        return Instance.GetEachCharactorMaxCountByType(type, out maxCountPerType);
    }
    public static bool TryGetMapSceneRPMItemByType(RPMItemType type, out GameObject rpmItemObject)
    {
        return Instance.GetMapSceneRPMItemByType(type, out rpmItemObject);
    }

    public static bool TryGetAttachableVehicleByType(CharactorType type, out GameObject vehicleObject)
    {
        return Instance.GetAttachableVehicleByType(type, out vehicleObject);
    }

    /// <summary>
    /// Succeeds only if the type is registered. The randomly picked prefab is discarded, and an
    /// unknown type also logs an error.
    /// </summary>
    public static bool HasValideCharactorType(CharactorType type)
    {
        GameObject prefab;
        return Instance.GetCharactorPrefab(type, out prefab);
    }

    #region Building
    /// <summary>
    /// Duplicate types are logged and the first prefab is kept.
    /// </summary>
    private void InitializeBuildingPrefabs()
    {
        buildingPrefabDictionary = new Dictionary<BuildingType, GameObject>();

        for (int i = 0; i < buildingGroups.Length; i++)
        {
            foreach (var prefab in buildingGroups[i].prefabGroup)
            {
                var building = prefab.GetComponent<City2Building>();
                if (!buildingPrefabDictionary.ContainsKey(building.Type))
                {
                    buildingPrefabDictionary.Add(building.Type, prefab);
                }
                else
                {
                    Debug.LogError("City2ObjectHelper: " + building.Type + " exists in prefab dictionary!");
                }
            }
        }
    }

    /// <summary>
    /// Every successful call creates a new scene object that the caller owns.
    /// </summary>
    private bool GetMapSceneBuildingByType(BuildingType type, out GameObject buildingObject)
    {
        buildingObject = null;
        GameObject prefab;
        if (GetBuildingPrefab(type, out prefab))
        {
            buildingObject = Instantiate(prefab);
        }

        return buildingObject != null;
    }

    private bool GetBuildingPrefab(BuildingType type, out GameObject prefab)
    {
        prefab = null;
        if (buildingPrefabDictionary.ContainsKey(type))
        {
            prefab = buildingPrefabDictionary[type];
        }
        else
        {
            Debug.LogError("City2ObjectHelper: can't find " + type + " in prefab dictionary!");
        }

        // UnityEngine.Object's bool conversion yields false for null or destroyed objects, so a
        // stored prefab that was destroyed also counts as missing.
        return (bool)prefab;
    }

    #endregion

    #region Charactor
    /// <summary>
    /// Duplicate types are logged separately for prefab lists and for max counts; in both cases the
    /// first group entry wins.
    /// </summary>
    private void InitializeCharactorPrefabs()
    {
        charactorPrefabDictionary = new Dictionary<CharactorType, List<GameObject>>();
        charactorMaxCountPerTypeDictionary = new Dictionary<CharactorType, int>();

        for (int i = 0; i < charactorGroups.Length; i++)
        {
           foreach (var charactorProperty in charactorGroups[i].propertise)
            {
                if (!charactorPrefabDictionary.ContainsKey(charactorProperty.prefabCharactor[0].Type))
                {
                    var gameObjectList = new List<GameObject>();
                    for(int j = 0; j < charactorProperty.prefabCharactor.Length; j++)
                    {
                        gameObjectList.Add(charactorProperty.prefabCharactor[j].gameObject);                     
                    }
                    charactorPrefabDictionary.Add(charactorProperty.prefabCharactor[0].Type, gameObjectList);

                }
                else
                {
                    Debug.LogError("City2ObjectHelper: " + charactorProperty.prefabCharactor[0].Type + " exists in prefab dictionary!");
                }

                if (!charactorMaxCountPerTypeDictionary.ContainsKey(charactorProperty.prefabCharactor[0].Type))
                {
                    int maxCount = charactorProperty.MaxCount;
                    // Cars are scaled by device quality: the quality's integer value is capped at
                    // 2 and MaxCount is divided by 3 minus it, using integer division. Example:
                    // MaxCount 30 gives 10 at value 0, 15 at value 1 and 30 at value 2 or above.
                    // MaxCount 10 at value 0 gives 3.
                    if (charactorProperty.prefabCharactor[0].Type == CharactorType.Car)
                    {
                        int qualityLevel = (int)(QualityHelper.DeviceQuality);
                        qualityLevel = qualityLevel > 2 ? 2 : qualityLevel;
                        maxCount /= (3 - qualityLevel);
                    }
                    charactorMaxCountPerTypeDictionary.Add(charactorProperty.prefabCharactor[0].Type,maxCount);
                }
                else
                {
                    Debug.LogError("City2ObjectHelper: " + charactorProperty.prefabCharactor[0].Type + " exists in prefab dictionary!");
                }
            }
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so with 3 variants the index is 0, 1
    /// or 2, each equally likely.
    /// </summary>
    private bool GetCharactorPrefab(CharactorType type, out GameObject prefab)
    {
        prefab = null;
        int randomIndex = -1;
        if ( charactorPrefabDictionary.ContainsKey(type) )
        {
            if (charactorPrefabDictionary[type].Count > 0)
            {
                randomIndex = Random.Range(0, charactorPrefabDictionary[type].Count);
            }
            prefab = charactorPrefabDictionary[type][randomIndex];
        }
        else
        {
            Debug.LogError("City2ObjectHelper: can't find " + type + " in prefab dictionary!");
        }

        return (bool)prefab;
    }

    /// <summary>
    /// A fresh instance of the randomly chosen variant is created on every call.
    /// </summary>
    private bool GetMapSceneCharactorByType(CharactorType type, out GameObject charactorObject)
    {
        charactorObject = null;
        GameObject prefab;
        if (GetCharactorPrefab(type, out prefab))
        {
            charactorObject = Instantiate(prefab);
        }

        return charactorObject != null;
    }

    /// <summary>
    /// maxCountPerType is -1 when the type is unknown, alongside the false result and a logged
    /// error.
    /// </summary>
    private bool GetEachCharactorMaxCountByType(CharactorType type, out int maxCountPerType)
    {
        maxCountPerType = -1;

        if (charactorMaxCountPerTypeDictionary.ContainsKey(type))
        {
            maxCountPerType = charactorMaxCountPerTypeDictionary[type];
            return true;
        }
        Debug.LogError("City2ObjectHelper: can't find " + type + " in Type dictionary!");
        return false;
    }
    #endregion

    #region RPM Item
    /// <summary>
    /// Null slots, prefabs without an RPMItem component and duplicate item types are each logged
    /// with their index and skipped. For duplicates, the earlier prefab stays.
    /// </summary>
    private void InitializeRPMItemPrefabs()
    {
        rpmItemPrefabDictionary = new Dictionary<RPMItemType, GameObject>();

        for (int i = 0; i < itemPrefabs.Length; i++)
        {
            if (itemPrefabs[i] != null)
            {
                RPMItem item = itemPrefabs[i].GetComponent<RPMItem>();
                if (item != null)
                {
                    if (!rpmItemPrefabDictionary.ContainsKey(item.ItemType))
                        rpmItemPrefabDictionary.Add(item.ItemType, itemPrefabs[i]);
                    else
                        Debug.LogError("City2ObjectHelper: RPMItem type " + item.ItemType +
                            "(" + itemPrefabs[i].name + ") is already in dictionary, which is " + rpmItemPrefabDictionary[item.ItemType].name 
                            + "  at index " + i);
                }
                else
                {
                    Debug.LogError("City2ObjectHelper: " + itemPrefabs[i].name + " is not RPMItem at index " + i);
                }
            }
            else
            {
                Debug.LogError("City2ObjectHelper: there is empty slot in item list at index " + i);
            }
        }
    }

    private bool GetRPMItemPrefab(RPMItemType type, out GameObject prefab)
    {
        prefab = null;
        if (rpmItemPrefabDictionary.ContainsKey(type))
        {
            prefab = rpmItemPrefabDictionary[type];
        }
        else
        {
            Debug.LogError("City2ObjectHelper: can't find " + type + " in prefab dictionary!");
        }

        return (bool)prefab;
    }

    /// <summary>
    /// Creates a new instance of the stored item prefab on each call.
    /// </summary>
    private bool GetMapSceneRPMItemByType(RPMItemType type, out GameObject rpmItemObject)
    {
        rpmItemObject = null;
        GameObject prefab;
        if (GetRPMItemPrefab(type, out prefab))
        {
            rpmItemObject = Instantiate(prefab);
        }

        return rpmItemObject != null;
    }
    #endregion

    #region AttachableVehicles
    /// <summary>
    /// Null entries are skipped and duplicate vehicle types are silently ignored, keeping the
    /// first. A null vehicleObject is stored as is, so a later lookup for it returns false without
    /// an error log.
    /// </summary>
    private void InitializeAttachableVehiclePrefabs()
    {
        attachableVehiclePrefabDictionary = new Dictionary<CharactorType, GameObject>();

        for (int i = 0; i < attachableVehicles.Length; i++)
        {
            AttachableVehicleProperty property = attachableVehicles[i];
            if (property != null)
            {
                if (!attachableVehiclePrefabDictionary.ContainsKey(property.vehicleType))
                    attachableVehiclePrefabDictionary.Add(property.vehicleType, property.vehicleObject);
            }
        }
    }

    /// <summary>
    /// Unlike the other lookups, this returns the stored prefab itself, not an instantiated copy.
    /// </summary>
    private bool GetAttachableVehicleByType(CharactorType type, out GameObject vehicleObject)
    {
        vehicleObject = null;
        if (attachableVehiclePrefabDictionary.ContainsKey(type))
        {
            vehicleObject = attachableVehiclePrefabDictionary[type];
        }
        else
        {
            Debug.LogError("City2ObjectHelper: can't find " + type + " in prefab dictionary!");
        }

        return (bool)vehicleObject;
    }
    #endregion
}
