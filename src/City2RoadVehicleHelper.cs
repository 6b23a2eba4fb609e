/*
 * Balances road traffic against the road network and the building count after a building is added
 * or removed. Free capacity is the road slot count, computed from the number of roads, minus all
 * enabled non-train traffic. A second bound is the total building count minus that traffic.
 * Special buildings listed in the unlock helper's vehicle table drive their own vehicle types,
 * while normal buildings and roads add or trim plain cars. Road changes run both kinds, adding
 * special vehicles before cars and trimming cars before special vehicles. Initilaize must run
 * before any other public call.
 */
using System.Collections.Generic;
using UnityEngine;

public class City2RoadVehicleHelper : MonoBehaviour
{
    private City2ObjectUnlockHelper unlockHelper;
    private City2CharactorObjectPool charactorObjectPool;
    private Transform trafficsParent;
    [SerializeField]
    private int TrafficMaxCountOnSameTile = 1;
    [SerializeField]
    private int TrafficMaxCountOnDifferentTile = 100;

    public void Initilaize(City2ObjectUnlockHelper unlockHelper, City2CharactorObjectPool charactorObjectPool, Transform trafficsParent)
    {
        this.unlockHelper = unlockHelper;
        this.charactorObjectPool = charactorObjectPool;
        this.trafficsParent = trafficsParent;
    }

    /// <summary>
    /// The pooled vehicle arrives inactive. Its world position is set first and is kept by
    /// SetParent. Only after the path position is reset, the follow limits are set and it is marked
    /// as a scene vehicle does it get activated.
    /// </summary>
    private void SpawnTraffic(Transform trans, CharactorType trafficType)
    {
        City2Charactor charactor = charactorObjectPool.EnableOrSpawnTraffics(trafficType);
        if (charactor != null)
        {
            GameObject trafficObject = charactor.gameObject;
            if (trafficObject != null)
            {
                City2Traffic traffic = trafficObject.GetComponent<City2Traffic>();
                trafficObject.transform.position = trans.position;
                trafficObject.transform.SetParent(this.trafficsParent);
                traffic.TransformHelper.ResetTrafficPosition();
                traffic.SetFollowRoadPathMaxCount(TrafficMaxCountOnSameTile, TrafficMaxCountOnDifferentTile);
                traffic.IsUICopy = false;
            }
            trafficObject.SetActive(true);
        }
    }

    /// <summary>
    /// Collects the active buildings of every road type that BuildingRecorder reports.
    /// </summary>
    public List<City2Building> GetAllRoadsList()
    {
        List<City2Building> roads = new List<City2Building>();
        List<City2Building> builings;
        for (int i = 0; i < unlockHelper.RoadsBuildingTypeList.Count; i++)
        {
            if (City2DataManager.BuildingRecorder.TryGetActiveBuilding(unlockHelper.RoadsBuildingTypeList[i], out builings))
            {
                roads.AddRange(builings);
            }
        }
        return roads;
    }

    /// <summary>
    /// Slot count grows slower than the road count, rounded down: 100 roads give 100^0.88, about
    /// 57.5, so 57 slots. 1 road gives 1 slot and 0 roads give 0.
    /// </summary>
    private int GetSlotsNum(List<City2Building> allRoadList)
    {
        return (int)Mathf.Pow(allRoadList.Count, 0.88f);
    }

    /// <summary>
    /// Zero or negative counts spawn nothing, so callers can pass raw differences. Each vehicle
    /// picks a road independently, so several can land on the same road.
    /// </summary>
    private void SpawnVehicleOnRandomRoad(List<City2Building> allRoadList, CharactorType vehicleType, int enableCount)
    {
        if (allRoadList != null && enableCount > 0)
        {
            for (int i = 0; i < enableCount; i++)
            {
                int index = UnityEngine.Random.Range(0, 10000) % allRoadList.Count;
                SpawnTraffic(allRoadList[index].transform, vehicleType);
            }
        }
    }

    /// <summary>
    /// Train stations are skipped here because trains are managed by City2RailVehicleHelper.
    /// </summary>
    public void SpawnSpecialTrafficBySpecialBuilding(BuildingType type, List<City2Building> allRoadList)
    {
        if (type == BuildingType.TrainStation)
        {
            return;
        }
        if (unlockHelper.UnlockVehicleInfoDictionary.ContainsKey(type))
        {
            CharactorType defaultTraffic = CharactorType.Car;
            CharactorType sceneTraffic = CharactorType.TrafficType_Start;
            int trafficCount = 0;
            int maxTrafficCount = 0;
            int specialBuildingCount = City2DataManager.BuildingRecorder.GetBuildingCount(type);
            int allSlotsCount = GetSlotsNum(allRoadList);
            for (int i = 0; i < unlockHelper.UnlockVehicleInfoDictionary[type].Count; i++)
            {
                // Counted again for each entry, as the entries before it may have spawned or
                // disabled traffic.
                int allSceneTrafficCount = charactorObjectPool.GetAllEnableTrafficsCountOnMapScene();
                int leftSlots = allSlotsCount - allSceneTrafficCount;
                sceneTraffic = unlockHelper.UnlockVehicleInfoDictionary[type][i].type;
                trafficCount = charactorObjectPool.GetEnableCharactorCountOnMapScene(sceneTraffic);
                // Entries whose vehicle type has no configured maximum are skipped.
                if (City2ObjectHelper.TryGetEachCharactorMaxCountByType(sceneTraffic, out maxTrafficCount))
                {
                    // When buildings of this kind outnumber the type's maximum, only plain cars
                    // are added. The count is the smaller of free slots and buildings minus
                    // traffic.
                    if (specialBuildingCount > maxTrafficCount)
                    {
                        int allBuildingCount = City2DataManager.BuildingRecorder.GetAllBuildingCount();
                        int leftTrafficNum = allBuildingCount - allSceneTrafficCount;
                        int spawnCount = (leftSlots > leftTrafficNum) ? leftTrafficNum : leftSlots;
                        SpawnVehicleOnRandomRoad(allRoadList, defaultTraffic, spawnCount);
                    }
                    else
                    {
                        // leftTrafficCount is how many special vehicles are still missing, one per
                        // special building. If free slots cover it, exactly that many are spawned.
                        int leftTrafficCount = specialBuildingCount - trafficCount;
                        int spawnTotalCount = 0;
                        if (leftSlots > leftTrafficCount)
                        {
                            spawnTotalCount = leftTrafficCount;
                            SpawnVehicleOnRandomRoad(allRoadList, sceneTraffic, spawnTotalCount);
                        }
                        else
                        {
                            // Otherwise plain cars make room. For example, with 5 missing, 2 free
                            // slots and 10 cars, 3 cars are disabled and 5 special vehicles are
                            // requested. With only 1 car, 1 car is disabled and 3 are requested.
                            // The pool's cap can still limit the actual spawns.
                            int replacebleCarCount = charactorObjectPool.GetEnableCharactorCountOnMapScene(CharactorType.Car);
                            int defaultTrafficCount = leftTrafficCount - leftSlots;
                            int spawnDefaultTraffic = (defaultTrafficCount > replacebleCarCount) ? replacebleCarCount : defaultTrafficCount;
                            spawnTotalCount = leftSlots + spawnDefaultTraffic;
                            charactorObjectPool.DisableCharactorsRandom(defaultTraffic, spawnDefaultTraffic);
                            SpawnVehicleOnRandomRoad(allRoadList, sceneTraffic, spawnTotalCount);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies only to normal buildings that are neither roads nor special buildings. It adds cars
    /// up to the smaller of free slots and buildings minus traffic. For example, with 57 slots, 40
    /// vehicles and 50 buildings, 10 cars are added.
    /// </summary>
    public void SpawnNormalTrafficByNormalBuilding(BuildingType type, List<City2Building> allRoadList)
    {
        if (!unlockHelper.UnlockVehicleInfoDictionary.ContainsKey(type) && 
            !unlockHelper.RoadsBuildingTypeList.Contains(type) && 
            City2DataManager.BuildingRecorder.IsNormalBuildingTypes(type))
        {
            int allSceneTrafficCount = charactorObjectPool.GetAllEnableTrafficsCountOnMapScene();
            int allSlotsCount = GetSlotsNum(allRoadList);
            int leftSlots = allSlotsCount - allSceneTrafficCount;
            int allBuildingCount = City2DataManager.BuildingRecorder.GetAllBuildingCount();
            int leftBuildingNum = allBuildingCount - allSceneTrafficCount;
            int spawnCount = (leftSlots > leftBuildingNum) ? leftBuildingNum : leftSlots;
            SpawnVehicleOnRandomRoad(allRoadList, CharactorType.Car, spawnCount);
        }
    }

    /// <summary>
    /// Same car formula as for normal buildings, triggered by a road building type.
    /// </summary>
    private void SpawnNormalTrafficByRoad(BuildingType type, List<City2Building> allRoadList)
    {
        if (unlockHelper.RoadsBuildingTypeList.Contains(type))
        {
            int allSceneTrafficCount = charactorObjectPool.GetAllEnableTrafficsCountOnMapScene();
            int allSlotsCount = GetSlotsNum(allRoadList);
            int leftSlots = allSlotsCount - allSceneTrafficCount;
            int allBuildingCount = City2DataManager.BuildingRecorder.GetAllBuildingCount();
            int leftBuildingNum = allBuildingCount - allSceneTrafficCount;
            int spawnCount = (leftSlots > leftBuildingNum) ? leftBuildingNum : leftSlots;
            SpawnVehicleOnRandomRoad(allRoadList, CharactorType.Car, spawnCount);
        }
    }

    /// <summary>
    /// Special vehicles are handled for every special building kind before cars, so cars fill only
    /// the slots that remain.
    /// </summary>
    public void SpawnAllVehicles(BuildingType type, List<City2Building> allRoadList)
    {
        if (unlockHelper.RoadsBuildingTypeList.Contains(type))
        {
            foreach (KeyValuePair<BuildingType, List<UnlockedCharactorInfo>> pair in unlockHelper.UnlockVehicleInfoDictionary)
            {
                this.SpawnSpecialTrafficBySpecialBuilding(pair.Key, allRoadList);
            }
            this.SpawnNormalTrafficByRoad(type, allRoadList);
        }
    }

    /// <summary>
    /// Train stations are skipped, as in the spawn counterpart.
    /// </summary>
    public void RemoveSpecialTrafficBySpecialBuilding(BuildingType type, List<City2Building> allRoadList)
    {
        if (type == BuildingType.TrainStation)
        {
            return;
        }
        if (unlockHelper.UnlockVehicleInfoDictionary.ContainsKey(type))
        {
            CharactorType defaultTraffic = CharactorType.Car;
            CharactorType sceneTraffic = CharactorType.TrafficType_Start;
            int maxTrafficCount = 0;
            int specialBuildingCount = City2DataManager.BuildingRecorder.GetBuildingCount(type);
            int allSlotsCount = GetSlotsNum(allRoadList);
            for (int i = 0; i < unlockHelper.UnlockVehicleInfoDictionary[type].Count; i++)
            {
                // When over the road slot count, cars are trimmed first instead of special
                // vehicles. The amount is counted again for each unlocked vehicle entry, so cars
                // trimmed for an earlier entry are not trimmed again.
                int allSceneTrafficCount = charactorObjectPool.GetAllEnableTrafficsCountOnMapScene();
                int leftSlots = allSlotsCount - allSceneTrafficCount;
                if (leftSlots < 0)
                {
                    charactorObjectPool.DisableCharactorsRandom(defaultTraffic, Mathf.Abs(leftSlots));
                }
                else
                {
                    sceneTraffic = unlockHelper.UnlockVehicleInfoDictionary[type][i].type;
                    int allSceneSpecialTrafficCount = charactorObjectPool.GetEnableCharactorCountOnMapScene(sceneTraffic);
                    int allSceneDefaultTrafficCount = charactorObjectPool.GetEnableCharactorCountOnMapScene(defaultTraffic);
                    if (City2ObjectHelper.TryGetEachCharactorMaxCountByType(sceneTraffic, out maxTrafficCount))
                    {
                        // Below the type's maximum, the special vehicles above one per building
                        // are disabled.
                        if (specialBuildingCount < maxTrafficCount)
                        {
                            int leftTrafficCount = allSceneSpecialTrafficCount - specialBuildingCount;
                            if (leftTrafficCount > 0)
                            {
                                charactorObjectPool.DisableCharactorsRandom(sceneTraffic, leftTrafficCount);
                            }
                        }
                        else
                        {
                            // Otherwise only cars are trimmed, by the amount that total traffic
                            // exceeds the building count. The traffic count is the one taken at
                            // the top of this pass.
                            int allBuildingCount = City2DataManager.BuildingRecorder.GetAllBuildingCount();
                            int leftTrafficCount = allBuildingCount - allSceneTrafficCount;
                            if (leftTrafficCount < 0)
                            {
                                charactorObjectPool.DisableCharactorsRandom(CharactorType.Car, Mathf.Abs(leftTrafficCount));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Disables cars by the amount that traffic exceeds the building count. For example, with 30
    /// buildings and 33 vehicles, 3 cars are disabled. If fewer cars are enabled, traffic stays
    /// above the building count.
    /// </summary>
    public void RemoveNormalTrafficByNormalBuilding(BuildingType type, List<City2Building> allRoadList)
    {
        if (!unlockHelper.UnlockVehicleInfoDictionary.ContainsKey(type) && 
            !unlockHelper.RoadsBuildingTypeList.Contains(type) &&
            City2DataManager.BuildingRecorder.IsNormalBuildingTypes(type))
        {
            int allSceneTrafficCount = charactorObjectPool.GetAllEnableTrafficsCountOnMapScene();
            int allBuildingCount = City2DataManager.BuildingRecorder.GetAllBuildingCount();
            int leftTrafficCount = allBuildingCount - allSceneTrafficCount;
            if (leftTrafficCount < 0)
            {
                charactorObjectPool.DisableCharactorsRandom(CharactorType.Car, Mathf.Abs(leftTrafficCount));
            }
        }
    }

    /// <summary>
    /// Trims cars down to the road slot count after roads are removed.
    /// </summary>
    private void RemoveNormalTrafficByRoad(BuildingType type, List<City2Building> allRoadList)
    {
        if (unlockHelper.RoadsBuildingTypeList.Contains(type))
        {
            int allSceneTrafficCount = charactorObjectPool.GetAllEnableTrafficsCountOnMapScene();
            int allSlotsCount = GetSlotsNum(allRoadList);
            int leftSlots = allSlotsCount - allSceneTrafficCount;
            if (leftSlots < 0)
            {
                charactorObjectPool.DisableCharactorsRandom(CharactorType.Car, Mathf.Abs(leftSlots));
            }
        }
    }

    /// <summary>
    /// Cars are trimmed to the slot count before the special pass. This way the special pass sees
    /// the reduced traffic and trims less itself.
    /// </summary>
    public void RemoveAllVehicles(BuildingType type, List<City2Building> allRoadList)
    {
        if (unlockHelper.RoadsBuildingTypeList.Contains(type))
        {
            this.RemoveNormalTrafficByRoad(type, allRoadList);
            foreach (KeyValuePair<BuildingType, List<UnlockedCharactorInfo>> pair in unlockHelper.UnlockVehicleInfoDictionary)
            {
                this.RemoveSpecialTrafficBySpecialBuilding(pair.Key, allRoadList);
            }
        }
    }
}
