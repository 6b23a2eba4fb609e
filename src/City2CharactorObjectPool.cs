/*
 * Tracks pooled City2Charactor objects per CharactorType in two lists, enabled and disabled, and
 * moves them between the lists while switching their GameObjects on and off. The constructor keys
 * both dictionaries from City2ObjectHelper.CharactorGroups, and most methods use the dictionary
 * indexer directly, so callers must pass types listed there. New characters come from
 * City2ObjectHelper only while the count of enabled non-UI-copy characters of a type stays within
 * its configured maximum. The rail and road vehicle helpers draw traffic through
 * EnableOrSpawnTraffics and trim it through DisableCharactorsRandom. The train and animal queries
 * read the two lists and use IsUICopy to tell scene characters from UI copies.
 */
using System.Collections.Generic;
using UnityEngine;

public class City2CharactorObjectPool
{
    /// <summary>
    /// Characters that are parked and can be reused, one list per type. EnableOrSpawnTraffics takes
    /// reuse candidates from the front of each list.
    /// </summary>
    public Dictionary<CharactorType, List<City2Charactor>> DisabledObjectsDictionary;
    /// <summary>
    /// Characters currently handed out, one list per type. Entries may be scene characters or UI
    /// copies, told apart by IsUICopy.
    /// </summary>
    public Dictionary<CharactorType, List<City2Charactor>> EnabledObjectsDictionary;

    /// <summary>
    /// Both dictionaries get the same key set, one key per distinct Type found. A type that appears
    /// in several groups still gets a single key. Types absent from the groups have no key, and
    /// indexer calls with such a type throw KeyNotFoundException.
    /// </summary>
    public City2CharactorObjectPool()
    {
        DisabledObjectsDictionary = new Dictionary<CharactorType, List<City2Charactor>>();
        EnabledObjectsDictionary = new Dictionary<CharactorType, List<City2Charactor>>();
        for (int i = 0; i < City2ObjectHelper.CharactorGroups.Length; i++)
        {
            for (int j = 0; j < City2ObjectHelper.CharactorGroups[i].propertise.Length; j++)
            {
                // The type is read from the City2Charactor component on the first prefab of each
                // property, so that prefab must carry the component.
                CharactorType type = City2ObjectHelper.CharactorGroups[i].propertise[j].prefabCharactor[0].GetComponent<City2Charactor>().Type;
                if (!this.DisabledObjectsDictionary.ContainsKey(type))
                {
                    this.DisabledObjectsDictionary.Add(type, new List<City2Charactor>());
                }
                if (!this.EnabledObjectsDictionary.ContainsKey(type))
                {
                    this.EnabledObjectsDictionary.Add(type, new List<City2Charactor>());
                }
            }
        }
    }

    /// <summary>
    /// Counts only enabled characters with IsUICopy false. It also prunes entries that compare
    /// equal to null, which includes destroyed Unity objects. It walks backwards so that RemoveAt
    /// does not shift an entry that has not been checked yet. Returns 0 for an unknown type.
    /// </summary>
    public int GetEnableCharactorCountOnMapScene(CharactorType cType)
    {
        int sceneCount = 0;
        if (this.EnabledObjectsDictionary.ContainsKey(cType))
        {
            for (int i = this.EnabledObjectsDictionary[cType].Count - 1; i >= 0; i--)
            {
                if (this.EnabledObjectsDictionary[cType][i] == null)
                {
                    this.EnabledObjectsDictionary[cType].RemoveAt(i);
                }
                else if (!this.EnabledObjectsDictionary[cType][i].IsUICopy)
                {
                    sceneCount++;
                }
            }
        }
        return sceneCount;
    }

    /// <summary>
    /// Returns false when City2ObjectHelper has no maximum for the type. Otherwise it checks
    /// whether one more scene character still fits: with a maximum of 3, two enabled gives 2 + 1
    /// &lt;= 3 and returns true, while three enabled returns false.
    /// </summary>
    public bool CanSpawnMoreCharactoInType(CharactorType cType)
    {
        int maxCount;
        if (City2ObjectHelper.TryGetEachCharactorMaxCountByType(cType, out maxCount) && this.GetEnableCharactorCountOnMapScene(cType) + 1 <= maxCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records the City2Charactor component of the GameObject that City2ObjectHelper returns as
    /// enabled, and does not change its active state. Returns false and leaves charactor null if no
    /// object is returned or it lacks the component.
    /// </summary>
    private bool TrySpawnAndRecordCharactor(CharactorType type, out City2Charactor charactor)
    {
        charactor = null;
        GameObject charactorPrefab = null;
        if (City2ObjectHelper.TryGetMapSceneCharactorByType(type, out charactorPrefab))
        {
            charactor = charactorPrefab.GetComponent<City2Charactor>();
            if (charactor != null)
            {
                this.EnabledObjectsDictionary[type].Add(charactor);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With no target, this never reuses a disabled animal; it asks City2ObjectHelper for a new
    /// one, and only while under the type's cap. With a target, the target is moved back to the
    /// enabled list only if it is currently in the disabled list. Whatever is returned is marked
    /// with the given IsUICopy and activated. The result is null when neither path applies.
    /// </summary>
    public City2Charactor EnableOrSpawnAnimals(CharactorType type, bool isUICopy, City2Charactor tryTargetCharacter = null)
    {
        City2Charactor charactor = null;
        if (tryTargetCharacter == null)
        {
            if (this.CanSpawnMoreCharactoInType(type))
            {
                this.TrySpawnAndRecordCharactor(type, out charactor);
            }
        }
        else if (this.DisabledObjectsDictionary[type].Contains(tryTargetCharacter))
        {
            charactor = tryTargetCharacter;
            this.DisabledObjectsDictionary[type].Remove(tryTargetCharacter);
            this.EnabledObjectsDictionary[type].Add(tryTargetCharacter);
        }
        if (charactor != null && charactor.gameObject != null)
        {
            charactor.IsUICopy = isUICopy;
            charactor.gameObject.SetActive(true);
        }
        return charactor;
    }

    /// <summary>
    /// Reuses the oldest disabled entry first, and falls back to spawning only while under the cap.
    /// The character is returned inactive, so the caller can position it before turning it on.
    /// </summary>
    public City2Charactor EnableOrSpawnTraffics(CharactorType type)
    {
        City2Charactor charactor = null;
        if (this.DisabledObjectsDictionary[type].Count > 0)
        {
            charactor = this.DisabledObjectsDictionary[type][0];
            this.DisabledObjectsDictionary[type].RemoveAt(0);
            this.EnabledObjectsDictionary[type].Add(charactor);
        }
        else if (this.CanSpawnMoreCharactoInType(type))
        {
            this.TrySpawnAndRecordCharactor(type, out charactor);
        }
        if (charactor != null && charactor.gameObject != null)
        {
            charactor.gameObject.SetActive(false);
        }
        return charactor;
    }

    /// <summary>
    /// Prefers an already-enabled vehicle at index 0, which may be one that is in use. It is left
    /// in the enabled list. Otherwise it gets one from EnableOrSpawnTraffics, which can return null
    /// when the type is capped.
    /// </summary>
    private City2Charactor FindBMVehicle(CharactorType type)
    {
        City2Charactor vehicle = null;

        if (EnabledObjectsDictionary.ContainsKey(type) && EnabledObjectsDictionary[type].Count > 0)
        {
            vehicle = EnabledObjectsDictionary[type][0];
        }
        else
        {
            vehicle = EnableOrSpawnTraffics(type);
        }

        return vehicle;
    }

    /// <summary>
    /// The smoke state is set before the move. The node lookup must follow the position assignment
    /// because it reads the new position. NoEnergy is set last. The 0.5 lift is added to the y of
    /// the caller's position.
    /// </summary>
    public void ReplaceRPMBusWithBMBus(Vector3 position, Vector3 localEuler)
    {
        City2Charactor vehicle = FindBMVehicle(CharactorType.Bus);
        if (vehicle != null)
        {
            City2Traffic bus = vehicle as City2Traffic;
            position.y += 0.5f;
            bus.TrafficFSMHelper.SetTransitionStateID(StateEvent.PlaySmallRodeSmoke);
            bus.transform.position = position;
            bus.transform.localEulerAngles = localEuler;
            bus.TransformHelper.SetCurrentNodeFromPosition();
            bus.TrafficFSMHelper.SetTransitionStateID(StateEvent.NoEnergy);
        }
    }

    /// <summary>
    /// The carriage is reset to carriageA's pose before the node lookup, which reads that position.
    /// If no valid node is found, the train stays in the TrainDestroy state set here.
    /// </summary>
    public void ReplaceRPMTrainWithTrain(Transform carriageA, Vector3 position, Vector3 localEuler)
    {
        City2Charactor vehicle = FindBMVehicle(CharactorType.Train);
        if (vehicle != null)
        {
            City2Train train = vehicle as City2Train;
            train.TrainFSMHelper.SetTransitionStateID(StateEvent.TrainDestroy);
            train.TransformHelper.ResetCarriagePosition(carriageA.position, carriageA.eulerAngles);
            bool canFoundValidNode = train.TransformHelper.SetCurrentNodeFromPosition(carriageA.position);
            if (canFoundValidNode)
            {
                train.TrainFSMHelper.SetTransitionStateID(StateEvent.TrainEnableInUI);
            }
        }
    }

    /// <summary>
    /// The list move happens only when the character is tracked as enabled. The GameObject is
    /// deactivated in every case where it still exists.
    /// </summary>
    public void DisableCharactor(CharactorType type, City2Charactor charactor)
    {
        if (this.EnabledObjectsDictionary[type].Contains(charactor))
        {
            this.DisabledObjectsDictionary[type].Add(charactor);
            this.EnabledObjectsDictionary[type].Remove(charactor);
        }
        if (charactor != null && charactor.gameObject != null)
        {
            charactor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each of the count passes moves the first enabled entry with IsUICopy false to the disabled
    /// list and deactivates it. The break ends the inner scan right after Remove, so the shifted
    /// list is never indexed further. If fewer such entries exist than count, the extra passes do
    /// nothing.
    /// </summary>
    public void DisableCharactorsRandom(CharactorType type, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (this.EnabledObjectsDictionary.ContainsKey(type))
            {
                for (int j = 0; j < this.EnabledObjectsDictionary[type].Count; j++)
                {
                    if (!this.EnabledObjectsDictionary[type][j].IsUICopy)
                    {
                        City2Charactor charactor = this.EnabledObjectsDictionary[type][j];
                        this.DisabledObjectsDictionary[type].Add(charactor);
                        this.EnabledObjectsDictionary[type].Remove(charactor);
                        if (charactor != null && charactor.gameObject != null)
                        {
                            charactor.gameObject.SetActive(false);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums scene counts over the enum range from TrafficType_Start up to but not including
    /// TrafficType_End. Train is skipped, so this relies on traffic types being numbered
    /// contiguously in that range. Through GetEnableCharactorCountOnMapScene, this call also prunes
    /// null entries.
    /// </summary>
    public int GetAllEnableTrafficsCountOnMapScene()
    {
        int trafficCount = 0;
        CharactorType cType = CharactorType.TrafficType_Start;
        for (int i = (int)cType; i < (int)CharactorType.TrafficType_End; i++)
        {
            cType = (CharactorType)i;
            if (cType != CharactorType.Train)
            {
                trafficCount += this.GetEnableCharactorCountOnMapScene(cType);
            }
        }
        return trafficCount;
    }

    /// <summary>
    /// Unlike the animal queries, this does not filter on IsUICopy. Entries that are not City2Train
    /// are dropped by the as cast.
    /// </summary>
    public List<City2Train> GetAllEnableTrainsOnMapScene()
    {
        List<City2Train> trains = new List<City2Train>();
        City2Train train = null;
        if (this.EnabledObjectsDictionary.ContainsKey(CharactorType.Train))
        {
            for (int i = 0; i < this.EnabledObjectsDictionary[CharactorType.Train].Count; i++)
            {
                train = (this.EnabledObjectsDictionary[CharactorType.Train][i] as City2Train);
                if (train != null)
                {
                    trains.Add(train);
                }
            }
        }
        return trains;
    }

    /// <summary>
    /// Covers the enum range from AnimalType_Start up to but not including AnimalType_End, and
    /// keeps scene animals only. The hard cast throws InvalidCastException if an entry in that
    /// range is not a City2Animal.
    /// </summary>
    public List<City2Animal> GetAllEnableAnimalsOnMapScene()
    {
        List<City2Animal> animals = new List<City2Animal>();
        CharactorType cType = CharactorType.AnimalType_Start;
        for (int i = (int)cType; i < (int)CharactorType.AnimalType_End; i++)
        {
            cType = (CharactorType)i;
            if (this.EnabledObjectsDictionary.ContainsKey(cType))
            {
                for (int j = 0; j < this.EnabledObjectsDictionary[cType].Count; j++)
                {
                    if (this.EnabledObjectsDictionary[cType][j] != null && !this.EnabledObjectsDictionary[cType][j].IsUICopy)
                    {
                        animals.Add((City2Animal)this.EnabledObjectsDictionary[cType][j]);
                    }
                }
            }
        }
        return animals;
    }

    /// <summary>
    /// Same range and filter as the enabled query, but it reads the disabled lists.
    /// </summary>
    public List<City2Animal> GetAllDisableAnimalsOnMapScene()
    {
        List<City2Animal> animals = new List<City2Animal>();
        CharactorType cType = CharactorType.AnimalType_Start;
        for (int i = (int)cType; i < (int)CharactorType.AnimalType_End; i++)
        {
            cType = (CharactorType)i;
            if (this.DisabledObjectsDictionary.ContainsKey(cType))
            {
                for (int j = 0; j < this.DisabledObjectsDictionary[cType].Count; j++)
                {
                    if (this.DisabledObjectsDictionary[cType][j] != null && !this.DisabledObjectsDictionary[cType][j].IsUICopy)
                    {
                        animals.Add((City2Animal)this.DisabledObjectsDictionary[cType][j]);
                    }
                }
            }
        }
        return animals;
    }

    /// <summary>
    /// Returns UI copies from the enabled lists. When onlyActive is true, it also requires the
    /// GameObject's own activeSelf flag.
    /// </summary>
    public List<City2Animal> GetAllAnimalsOnUI(bool onlyActive = true)
    {
        List<City2Animal> animals = new List<City2Animal>();
        CharactorType cType = CharactorType.AnimalType_Start;
        for (int i = (int)cType; i < (int)CharactorType.AnimalType_End; i++)
        {
            cType = (CharactorType)i;
            if (this.EnabledObjectsDictionary.ContainsKey(cType))
            {
                for (int j = 0; j < this.EnabledObjectsDictionary[cType].Count; j++)
                {
                    if (this.EnabledObjectsDictionary[cType][j] != null && this.EnabledObjectsDictionary[cType][j].IsUICopy)
                    {
                        if (onlyActive)
                        {
                            if (this.EnabledObjectsDictionary[cType][j].gameObject.activeSelf)
                            {
                                animals.Add((City2Animal)this.EnabledObjectsDictionary[cType][j]);
                            }
                        }
                        else
                        {
                            animals.Add((City2Animal)this.EnabledObjectsDictionary[cType][j]);
                        }
                    }
                }
            }
        }
        return animals;
    }

    /// <summary>
    /// A UI animal matches when its bound animal's IndexOfCurrentType has the same parity as the
    /// argument. For example, index 3 matches bound indices 1 or 5 but not 2. Returns the first
    /// match among active UI animals, or null.
    /// </summary>
    public City2Animal TryGetBoundAnimalInUI(CharactorType sceneAnimalType, int indexOfCurrentType)
    {
        List<City2Animal> enableUIAnimals = this.GetAllAnimalsOnUI(true);
        for (int i = 0; i < enableUIAnimals.Count; i++)
        {
            if (sceneAnimalType == enableUIAnimals[i].Type && enableUIAnimals[i].BoundUiOrSceneAnimal != null && enableUIAnimals[i].BoundUiOrSceneAnimal.IndexOfCurrentType % 2 == indexOfCurrentType % 2)
            {
                return enableUIAnimals[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Picks a random active UI animal and scans every UI animal of the same type. It returns the
    /// first one that is unbound or whose bound animal sits in the disabled list. If none is found,
    /// only the picked entry is removed before retrying, so the loop ends after at most one pass
    /// per entry. The DisabledObjectsDictionary indexer needs the type key.
    /// </summary>
    public City2Animal TryGetBoundAnimalInUIOrScene()
    {
        List<City2Animal> enableUIAnimals = new List<City2Animal>();
        enableUIAnimals = this.GetAllAnimalsOnUI(true);
        while (enableUIAnimals.Count > 0)
        {
            int pickedIndex = UnityEngine.Random.Range(0, enableUIAnimals.Count);
            CharactorType sceneAnimalType = enableUIAnimals[pickedIndex].Type;
            for (int j = 0; j < enableUIAnimals.Count; j++)
            {
                if (sceneAnimalType == enableUIAnimals[j].Type)
                {
                    if (enableUIAnimals[j].BoundUiOrSceneAnimal == null)
                    {
                        return enableUIAnimals[j];
                    }
                    if (this.DisabledObjectsDictionary[sceneAnimalType].Contains(enableUIAnimals[j].BoundUiOrSceneAnimal))
                    {
                        return enableUIAnimals[j];
                    }
                }
            }
            enableUIAnimals.RemoveAt(pickedIndex);
        }
        return null;
    }
}
