/*
 * Tracks whether each animal and vehicle character type is unlocked, with buildings acting as the
 * switches. Initialize must run first: it resets both state tables and turns the inspector lists
 * into building-type lookups. Buildings then unlock or lock the character types listed for them. A
 * reverse map answers which buildings unlock a given animal. City2RailRecorderHelper also reads
 * the rail type list to decide which buildings count as rails.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnAnimalConfiguration
{
    public string animalName;
    public CharactorType animalType;
    public float animalCount;
}

[System.Serializable]
public class SpawnVehicleConfiguration
{
    public string vehicleName;
    public CharactorType vehicleType;
    public float vehicleCount;
}

[System.Serializable]
public class UnlockedCharactorInfo
{
    public CharactorType type;
}

/// <summary>
/// Links one building type to the character types that building unlocks.
/// </summary>
[System.Serializable]
public class UnlockInfo
{
    public string buildingName;
    public BuildingType type;
    public List<UnlockedCharactorInfo> unlockedCharactors;
}

public class City2ObjectUnlockHelper : MonoBehaviour
{
    [SerializeField]
    private List<UnlockInfo> unlockAnimalInfos = new List<UnlockInfo>();

    [SerializeField]
    private List<UnlockInfo> unlockVehicleInfos = new List<UnlockInfo>();

    [Space(10)] public List<BuildingType> RoadsBuildingTypeList = new List<BuildingType>();
    /// <summary>
    /// Filled by Initialize from unlockAnimalInfos; each value is the inspector list itself.
    /// </summary>
    public Dictionary<BuildingType, List<UnlockedCharactorInfo>> UnlockAnimalInfoDictionary = new Dictionary<BuildingType, List<UnlockedCharactorInfo>>();

    [Space(10)] public List<BuildingType> RailsBuildingTypeList = new List<BuildingType>(); // USE to check which building is recognized as a rail.
    public Dictionary<BuildingType, List<UnlockedCharactorInfo>> UnlockVehicleInfoDictionary = new Dictionary<BuildingType, List<UnlockedCharactorInfo>>();

    private Dictionary<CharactorType, bool> isUnlockedAnimalDic = new Dictionary<CharactorType, bool>();
    private Dictionary<CharactorType, bool> isUnlockedVehicleDic = new Dictionary<CharactorType, bool>();

    /// <summary>
    /// Reverse of UnlockAnimalInfoDictionary: maps each animal type to every building that unlocks
    /// it.
    /// </summary>
    private Dictionary<CharactorType, List<BuildingType>> unLockBuildingsForAnimal = new Dictionary<CharactorType, List<BuildingType>>();
    // VehicleType = 2001 ~ 2201

    public void Initialize()
    {
        LockAllTypesOfAnimalState();
        LockAllTypesOfVehiclesState();
        InitializeAnimalUnlockDictionary();
        InitializeVehicleUnlockDictionary();
    }

    #region Animals
    /// <summary>
    /// Only the first entry per building type is accepted; later repeats are logged and add nothing
    /// to the reverse map. These dictionaries are not cleared, so a second Initialize finds every
    /// building type already present and logs each one as repeated.
    /// </summary>
    private void InitializeAnimalUnlockDictionary()
    {
        for (int i = 0; i < unlockAnimalInfos.Count; i++)
        {
            if (!UnlockAnimalInfoDictionary.ContainsKey(unlockAnimalInfos[i].type))
            {
                UnlockAnimalInfoDictionary.Add(unlockAnimalInfos[i].type, unlockAnimalInfos[i].unlockedCharactors);
                for (int j = 0; j < unlockAnimalInfos[i].unlockedCharactors.Count; j++)
                {
                    if( !unLockBuildingsForAnimal.ContainsKey(unlockAnimalInfos[i].unlockedCharactors[j].type) )
                    {
                        unLockBuildingsForAnimal[unlockAnimalInfos[i].unlockedCharactors[j].type] = new List<BuildingType> ();
                    }
                    unLockBuildingsForAnimal[unlockAnimalInfos[i].unlockedCharactors[j].type].Add(unlockAnimalInfos[i].type);
                }
            }
            else
            {
                Debug.LogError("the repeated building type in Unlock Helper: " + unlockAnimalInfos[i].type);
            }
        }
    }

    /// <summary>
    /// Scans IDs 1001 to 1012 (the end bound is excluded) and keeps only values defined in
    /// CharactorType. Because the table was just cleared, each UnlockSpecificAnimalType call takes
    /// its add branch and registers the type as locked.
    /// </summary>
    private void LockAllTypesOfAnimalState()
    {
        int firstAnimalTypeID = 1001;
        int endAnimalTypeID = 1013;
        isUnlockedAnimalDic.Clear();
        for (int i = firstAnimalTypeID; i < endAnimalTypeID; i++)
        {
            if (System.Enum.IsDefined(typeof(CharactorType), i))
            {
                UnlockSpecificAnimalType((CharactorType)i);
            }
        }
    }

    public bool IsUnlockedTypeOfAnimal(CharactorType animalType)
    {
        if (isUnlockedAnimalDic.ContainsKey(animalType))
            return isUnlockedAnimalDic[animalType];
        return false;
    }

    /// <summary>
    /// The first call for an unregistered type adds it as false; only a call on an already
    /// registered type sets it to true. Example: after Initialize, a defined type in 1001–1012
    /// unlocks on one call, while a type outside that range needs two.
    /// </summary>
    public void UnlockSpecificAnimalType(CharactorType animalType)
    {
        if (isUnlockedAnimalDic.ContainsKey(animalType))
        {
            isUnlockedAnimalDic[animalType] = true;
        }
        else
        {
            isUnlockedAnimalDic.Add(animalType, false);
        }
    }

    /// <summary>
    /// Building types not in the lookup do nothing.
    /// </summary>
    public void UnlockSpecificAnimalTypeByBuildingType(BuildingType buildingType, Transform trans = null)
    {
        if (UnlockAnimalInfoDictionary.ContainsKey(buildingType))
        {
            foreach (var animalInfo in UnlockAnimalInfoDictionary[buildingType])
            {
                UnlockSpecificAnimalType(animalInfo.type);
            }
        }
    }
    #endregion

    #region Vehicles
    private void InitializeVehicleUnlockDictionary()
    {
        for (int i = 0; i < unlockVehicleInfos.Count; i++)
        {
            if (!UnlockVehicleInfoDictionary.ContainsKey(unlockVehicleInfos[i].type))
            {
                UnlockVehicleInfoDictionary.Add(unlockVehicleInfos[i].type, unlockVehicleInfos[i].unlockedCharactors);
            }
            else
            {
                Debug.LogError("the repeated building type in Unlock Helper: " + unlockVehicleInfos[i].type);
            }
        }
    }
    /// <summary>
    /// Scans IDs 2001 to 2200 and registers each value defined in CharactorType as locked.
    /// </summary>
    private void LockAllTypesOfVehiclesState()
    {
        int firstVehicleTypeID = 2001;
        int endVehicleTypeID = 2201;
        isUnlockedVehicleDic.Clear();
        for (int i = firstVehicleTypeID; i < endVehicleTypeID; i++)
        {
            if (System.Enum.IsDefined(typeof(CharactorType), i))
            {
                if (!isUnlockedVehicleDic.ContainsKey((CharactorType)i))
                    isUnlockedVehicleDic.Add((CharactorType)i, false);
            }
        }
    }
    public bool IsUnlockedTypeOfVehicle(CharactorType vehicleType)
    {
        if (isUnlockedVehicleDic.ContainsKey(vehicleType))
            return isUnlockedVehicleDic[vehicleType];
        return false;
    }
    private void LockSpecificVehicleType(CharactorType vehicleType)
    {
        if (isUnlockedVehicleDic.ContainsKey(vehicleType))
            isUnlockedVehicleDic[vehicleType] = false;
    }

    /// <summary>
    /// Each flag is a single bool rather than a count, so locking through one building also locks a
    /// vehicle that another building unlocks.
    /// </summary>
    public void LockSpecificVehicleTypeByBuildingType(BuildingType buildingType)
    {
        if (UnlockVehicleInfoDictionary.ContainsKey(buildingType))
        {
            foreach (var vehicleInfo in UnlockVehicleInfoDictionary[buildingType])
            {
                LockSpecificVehicleType(vehicleInfo.type);
            }
        }
    }

    /// <summary>
    /// Types missing from the table are ignored, so unlike animals, vehicles outside 2001–2200 can
    /// never be unlocked.
    /// </summary>
    private void UnlockSpecificVehicleType(CharactorType vehicleType)
    {
        if (isUnlockedVehicleDic.ContainsKey(vehicleType))
            isUnlockedVehicleDic[vehicleType] = true;
    }

    public void UnlockSpecificVehicleTypeByBuildingType(BuildingType buildingType)
    {
        if (UnlockVehicleInfoDictionary.ContainsKey(buildingType))
        {
            foreach (var vehicleInfo in UnlockVehicleInfoDictionary[buildingType])
            {
                UnlockSpecificVehicleType(vehicleInfo.type);
            }
        }
    }
    #endregion


    /// <summary>
    /// Indexes directly, so an animal that no building unlocks throws KeyNotFoundException. The
    /// stored list itself is returned, so changes to it alter the map.
    /// </summary>
    public List<BuildingType> GetUnlockBuildingsByAnimalType(CharactorType animalType)
    {
        return unLockBuildingsForAnimal[animalType];
    }
}
