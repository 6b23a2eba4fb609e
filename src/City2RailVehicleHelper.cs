/*
 * Keeps the number of trains on the map in line with rail capacity and train stations whenever a
 * rail building changes. It drops trains that no longer bind to a connected rail bundle. It then
 * compares the trains left with two limits: the capacity from rail bundle sizes, and the station
 * count plus one. Any surplus is disabled through the shared pool, and any shortfall is spawned by
 * a coroutine per train, placed on rails near the changed building first and then on random rails.
 * Initilaize must run before UpdateTrainByRail, since both the pool and the unlock helper are read
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class City2RailVehicleHelper : MonoBehaviour
{
    /// <summary>
    /// Holds only the most recently started spawn coroutine, because each new spawn overwrites it.
    /// OnDestroy stops just that one.
    /// </summary>
    private IEnumerator iEnumeratorSpawnTrain;
    private City2ObjectUnlockHelper unlockHelper;
    private City2CharactorObjectPool charactorObjectPool;
    private Transform trafficsParent;
    /// <summary>
    /// Passed to SetFollowRoadPathMaxCount for each spawned train, together with
    /// TrafficMaxCountOnDifferentTile.
    /// </summary>
    [SerializeField]
    private int TrafficMaxCountOnSameTile = 1;
    [SerializeField]
    private int TrafficMaxCountOnDifferentTile = 100;

    private void OnDestroy()
    {
        City2Utils.StopIEnumerator(this.iEnumeratorSpawnTrain, this);
    }

    public void Initilaize(City2ObjectUnlockHelper unlockHelper, City2CharactorObjectPool charactorObjectPool, Transform trafficsParent)
    {
        this.unlockHelper = unlockHelper;
        this.charactorObjectPool = charactorObjectPool;
        this.trafficsParent = trafficsParent;
    }

    /// <summary>
    /// The pool returns the train inactive, and the train stays inactive during the one-frame wait.
    /// After the wait, the train is reparented only when a City2TrainTransformHelper exists among
    /// its children, inactive ones included. Both the helper transform and the carriage start at
    /// zero scale before the target node is chosen and the position is reset. LargerTraffic(1.5f)
    /// is called only after activation.
    /// </summary>
    private IEnumerator SpawnTrain(City2Building targetBuilding)
    {
        City2Charactor charactor = charactorObjectPool.EnableOrSpawnTraffics(CharactorType.Train);
        if (charactor != null)
        {
            charactor.gameObject.SetActive(false);
        }
        yield return null;
        if (charactor != null)
        {
            GameObject trainObject = charactor.gameObject;
            if (trainObject != null)
            {
                City2Train train = trainObject.GetComponent<City2Train>();
                City2TrainTransformHelper transHelper = trainObject.GetComponentInChildren<City2TrainTransformHelper>(true);
                if (transHelper != null)
                {
                    trainObject.transform.SetParent(this.trafficsParent);
                }
                train.TransformHelper.transform.localScale = Vector3.zero;
                train.TransformHelper.CarriageTrans.localScale = Vector3.zero;
                train.TransformHelper.TryFindNewRailTargetNode(targetBuilding);
                train.TransformHelper.ResetTrafficPosition();
                train.SetFollowRoadPathMaxCount(TrafficMaxCountOnSameTile, TrafficMaxCountOnDifferentTile);
                train.IsUICopy = false;
                trainObject.SetActive(true);
                train.LargerTraffic(1.5f);
            }
        }
    }

    /// <summary>
    /// Rails from every bundle are merged into one list. The first train goes to the rail whose
    /// first tile has the same index as the tile under trans, when such a rail exists. Every other
    /// train goes to a random rail. The modulo maps Random.Range(0, 10000) onto the rail indices.
    /// </summary>
    private void SpawnTrainOnRandomRail(List<ConnectedRailBoundle> boundlesList, int enableCount, Transform trans)
    {
        if (boundlesList != null)
        {
            List<City2Building> railsList = new List<City2Building>();
            City2Tile tile = null;
            City2Building targetBuilding = null;
            for (int k = 0; k < boundlesList.Count; k++)
            {
                railsList.AddRange(boundlesList[k].railsList);
            }
            if (trans != null && City2GridManager.TryGetTileByPosition(trans.position, out tile))
            {
                for (int k = 0; k < railsList.Count; k++)
                {
                    if (railsList[k] != null && railsList[k].Tiles.Length > 0 && railsList[k].Tiles[0].Index == tile.Index)
                    {
                        targetBuilding = railsList[k];
                        break;
                    }
                }
            }
            for (int j = 0; j < enableCount; j++)
            {
                if (j == 0 && targetBuilding != null)
                {
                    this.iEnumeratorSpawnTrain = this.SpawnTrain(targetBuilding);
                    this.StartCoroutine(this.iEnumeratorSpawnTrain);
                }
                else
                {
                    int index = UnityEngine.Random.Range(0, 10000) % railsList.Count;
                    this.iEnumeratorSpawnTrain = this.SpawnTrain(railsList[index]);
                    this.StartCoroutine(this.iEnumeratorSpawnTrain);
                }
            }
        }
    }

    /// <summary>
    /// Only rail building types trigger this. Trains whose bundle binding fails are disabled and
    /// dropped from the count first.
    /// </summary>
    public void UpdateTrainByRail(BuildingType type, Transform trans)
    {
        if (unlockHelper.RailsBuildingTypeList.Contains(type))
        {
            List<ConnectedRailBoundle> boundlesList = City2DataManager.BuildingRecorder.RailRecorderHelper.GetConnectedRailBoundleList(City2DataManager.BuildingRecorder.EnabledBuildingsDictionary);
            List<City2Train> trainsList = charactorObjectPool.GetAllEnableTrainsOnMapScene();
            for (int i = trainsList.Count - 1; i >= 0; i--)
            {
                if (!City2DataManager.BuildingRecorder.RailRecorderHelper.TryUpdateBoundleBoundingTrain(trainsList[i]))
                {
                    charactorObjectPool.DisableCharactor(trainsList[i].Type, trainsList[i]);
                    trainsList.RemoveAt(i);
                }
            }
            int railTrainCount = 0;
            for (int i = 0; i < boundlesList.Count; i++)
            {
                // Integer division: a bundle of 10 rails with a MinConnectedCount of 4 would add 2
                // trains.
                railTrainCount += boundlesList[i].railsList.Count / City2DataManager.BuildingRecorder.RailRecorderHelper.MinConnectedCount;
            }
            int trainSlots = railTrainCount - trainsList.Count;
            int stationCount = City2DataManager.BuildingRecorder.GetBuildingCount(BuildingType.TrainStation);
            // The station limit gets one extra slot whenever any rail capacity exists. This lets
            // one train run with no station.
            int stationSlots = stationCount - trainsList.Count;
            if (railTrainCount > 0)
            {
                stationSlots += 1;
            }

            // Takes the smaller limit. For example, capacity 3, one station and one train give
            // trainSlots 2 and stationSlots 1, so one train is spawned. A negative result disables
            // that many trains, and zero spawns nothing.
            int enableTrainCount = (trainSlots > stationSlots) ? stationSlots : trainSlots;
            if (enableTrainCount < 0)
            {
                this.charactorObjectPool.DisableCharactorsRandom(CharactorType.Train, Mathf.Abs(enableTrainCount));
            }
            else
            {
                SpawnTrainOnRandomRail(boundlesList, enableTrainCount, trans);
            }
        }
    }
}
