/*
 * Builds the encyclopedia's combination panel, which shows a chosen building, the buildings and
 * element it is made from, and its locked or unlocked look. SetCombination looks up the
 * combination term, clears the slot containers, loads copies of building models into them, and
 * then hands the chosen layout to the layout and animation components on the same object. A static
 * instance, set in Awake, lets the static methods reach the serialized prefabs and materials.
 * OnUpdateBuildingInGame also spawns confetti and a flying icon when a building is placed in the
 * city.
 */
using UnityEngine;

public class EncyclopediaCombination : MonoBehaviour
{
    [SerializeField]
    private GameObject flyBuilingIconBG;
    [SerializeField]
    private Transform flyAim;
    [SerializeField]
    private AnimationCurve flyCurve;

    [SerializeField]
    private Transform firstBuild;
    [SerializeField]
    private Transform sencondBuildOne;
    [SerializeField]
    private Transform sencondBuildOneThree;
    [SerializeField]
    private Transform sencondBuildTwoTwo;
    [SerializeField]
    private Transform sencondBuildThreeThree;

    public Color normalBGColor;
    public Color lockedBGColor;

    [SerializeField]
    private GameObject goAdd;
    [SerializeField]
    private GameObject goElementAdd;
    [SerializeField]
    private GameObject goElementEqual;

    [SerializeField]
    private EncyclopediaElement[] elementsAdd;
    [SerializeField]
    private EncyclopediaElement[] elementsEqual;
    [SerializeField]
    private EncyclopediaBuilding[] buildingModels;
    [SerializeField]
    private Material grayScaleMaterial;
    [SerializeField]
    private Material singleColorMaterial;
    [SerializeField]
    private GameObject fxConfetti;

    public Transform combinationAnimal;
    public Transform combinationAnimalPos;

    public Transform[] combinationAnimalContainers;

    /// <summary>
    /// Read by SetElement and LoadModel, so SetCombination must set it before calling them.
    /// </summary>
    bool isBuildingUnlocked = false;

    static EncyclopediaCombination instance;

    /// <summary>
    /// Needs a live instance, because it reads the prefabs through it. Confetti appears on the
    /// building, then a copy of the matching encyclopedia model is made into a UI icon that flies
    /// to flyAim. If no model matches the type, only the confetti plays.
    /// </summary>
    public static void OnUpdateBuildingInGame(BuildingType type, Transform buildTrans, bool isFromSaveData)
    {
        if (!TutorialManager.IsBMFinished)
            return;

        var confetti = Instantiate(instance.fxConfetti);
        confetti.transform.position = buildTrans.position;
        confetti.AddComponent<AutoDestroyer>();
        confetti.GetComponentInChildren<ParticleSystem>().Play(true);
        City2Layer.SetLayerRecursively(confetti, City2Layer.Tile);

        var encyclopediaBuilding = GetEncyclopediaBuidingModel(type);
        if (encyclopediaBuilding == null)
            return;

        GameObject flyingIcon = Instantiate(encyclopediaBuilding.gameObject);
        City2Layer.SetLayerRecursively(flyingIcon, City2Layer.UI);

        flyingIcon.transform.parent = City2UI.Instance.transform;
        // The building's world position goes through screen space into the UI camera's world
        // space, so the icon starts over the building on screen.
        Vector3 screenBuildPos = Camera.main.WorldToScreenPoint(buildTrans.position);
        flyingIcon.transform.position = City2UI.Instance.UICamera.ScreenToWorldPoint(screenBuildPos);

        // Only local z is reset, so the icon lies flat on the UI plane without moving on screen.
        flyingIcon.transform.localPosition = new Vector3(flyingIcon.transform.localPosition.x, flyingIcon.transform.localPosition.y, 0f);

        EncyclopediaBuilding iconBuilding = flyingIcon.GetComponent<EncyclopediaBuilding>();
        iconBuilding.UpdateMaterial(instance.singleColorMaterial);

        GameObject iconBG = Instantiate(instance.flyBuilingIconBG);
        iconBG.transform.parent = flyingIcon.transform;
        iconBG.transform.localPosition = Vector3.zero;
        iconBG.GetComponentInChildren<ParticleSystem>().Play(true);

        FlyToEncyclopedia fly = flyingIcon.AddComponent<FlyToEncyclopedia>();
        fly.flyCurve = instance.flyCurve;
        fly.flyAim = instance.flyAim;
    }

    /// <summary>
    /// Linear search that returns the first non-null model whose type matches, or null when there
    /// is no instance or no match.
    /// </summary>
    public static EncyclopediaBuilding GetEncyclopediaBuidingModel(BuildingType unlockBuildingType)
    {
        if (instance == null) return null;

        for (int i = 0; i < instance.buildingModels.Length; i++)
        {
            if (instance.buildingModels[i] != null && instance.buildingModels[i].buildingType == unlockBuildingType)
            {
                return instance.buildingModels[i];
            }
        }

        return null;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Awake()
    {
        // Awake runs before Start hides the object, so the static methods work even while the
        // panel is inactive.
        instance = this;
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// If no term produces this building, it returns before changing anything, so the panel keeps
    /// its last state. Otherwise the order is: unlock state, reset of icons and slots, result
    /// model, ingredient slots, then layout and an animation for unlocked buildings only.
    /// </summary>
    public void SetCombination(BuildingType buildingType)
    {
        CombinationTerm combinationTerm = CombinationManager.FindCombinationTermByResultBuilding(buildingType);
        if (combinationTerm == null)
        {
            return;
        }

        isBuildingUnlocked = City2DataManager.IsBuildingUnlocked(buildingType);
        if (!isBuildingUnlocked)
        {
            // Locked buildings get no animation, so any sequence still running from an earlier
            // building is stopped and its pieces are reset to full size.
            GetComponent<EncyclopediaCombinationAnimation>().StopAnimation();
        }

        gameObject.SetActive(true);
        combinationAnimal.gameObject.SetActive(false);
        goAdd.SetActive(true);
        goElementAdd.SetActive(true);
        goElementEqual.SetActive(true);

        SetElement(elementsEqual, ElementType.None);
        SetElement(elementsAdd, ElementType.None);

        Clear();

        // lockMode false means the result model is shown even when the building is locked; only
        // the background colour and lock overlay change.
        LoadModel(firstBuild.GetChild(0), buildingType, false);

        //2nd
        Transform secondBuild = sencondBuildOne;
        CombinationLayOut secondLayOut = CombinationLayOut.SecondOne;

        if (combinationTerm.Result.combinationType == CombinationType.Combine2x1)
        {
            secondBuild = sencondBuildOne;
            secondLayOut = CombinationLayOut.SecondOne;
        }
        else if (combinationTerm.Result.combinationType == CombinationType.Combine2x2)
        {
            secondBuild = sencondBuildTwoTwo;
            secondLayOut = CombinationLayOut.SecondTwoTwo;
        }
        else if (combinationTerm.Result.combinationType == CombinationType.Combine3x1)
        {
            secondBuild = sencondBuildOneThree;
            secondLayOut = CombinationLayOut.SecondOneThree;
        }
        else if (combinationTerm.Result.combinationType == CombinationType.Combine3x2)
        {
            secondBuild = sencondBuildThreeThree;
            secondLayOut = CombinationLayOut.SecondTwoThree;
        }

        for (int i = 0; i < secondBuild.childCount; i++)
        {
            // In the single slot, an empty original building means the element alone makes the
            // result: the add sign is hidden and the element sits by the equals sign. Its slot
            // children get no model, so they stay hidden from Clear.
            if (secondBuild == sencondBuildOne)
            {
                if (combinationTerm.OriginalBuildingType == BuildingType.None
                    || combinationTerm.OriginalBuildingType == BuildingType.NONE_BUILDING)
                {
                    goAdd.SetActive(false);

                    SetElement(elementsEqual, combinationTerm.NewElementType);
                }
                else
                {
                    SetElement(elementsAdd, combinationTerm.NewElementType);
                    LoadModel(secondBuild.GetChild(i), combinationTerm.OriginalBuildingType);
                }
            }
            else
            {
                // In multi-slot layouts, every child shows buildingToCheck. The add sign and
                // element come back only when that building is also the term's original building.
                goAdd.SetActive(false);
                if (combinationTerm.Result.buildingToCheck == combinationTerm.OriginalBuildingType)
                {
                    goAdd.SetActive(true);
                    SetElement(elementsAdd, combinationTerm.NewElementType);
                }

                LoadModel(secondBuild.GetChild(i), combinationTerm.Result.buildingToCheck);
            }
        }

        // The add sign's final state is passed on so the layout and animation match what was just
        // built.
        GetComponent<EncyclopediaCombinationLayOut>().UpdateLayOut(secondLayOut, goAdd.activeSelf);
        if (isBuildingUnlocked)
        {
            GetComponent<EncyclopediaCombinationAnimation>().PlayAnimation(secondLayOut, goAdd.activeSelf);
        }
    }

    /// <summary>
    /// Shows only the elements whose type equals elementType. Passing None therefore hides every
    /// element not tagged None. The "bg" and "lock" siblings under the first element's parent are
    /// hidden first and, only if both exist, reshown for the matching element. Expects a non-empty
    /// array.
    /// </summary>
    void SetElement(EncyclopediaElement[] elements, ElementType elementType)
    {
        var spriteBG = elements[0].transform.parent.FindChild("bg");
        var spriteLock = elements[0].transform.parent.FindChild("lock");
        if (spriteBG != null)
        {
            spriteBG.gameObject.SetActive(false);
        }
        if (spriteLock != null)
        {
            spriteLock.gameObject.SetActive(false);
        }

        for (int i = 0; i < elements.Length; i++)
        {
            bool active = elements[i].elementType == elementType;
            elements[i].gameObject.SetActive(active);

            if (active && spriteBG != null && spriteLock != null)
            {
                spriteBG.gameObject.SetActive(true);

                var bgRenderer = spriteBG.GetComponent<SpriteRenderer>();
                bgRenderer.color = isBuildingUnlocked ? normalBGColor : lockedBGColor;

                // A locked building hides the element itself and shows the lock sprite on the
                // coloured background.
                if (!isBuildingUnlocked)
                {
                    elements[i].gameObject.SetActive(false);
                    spriteLock.gameObject.SetActive(true);
                }
            }

        }


    }

    /// <summary>
    /// Unlike LoadModel, the colour comes from the locked argument rather than the panel's unlock
    /// state, and the model is always shown. Calling it again replaces the previous copy found by
    /// the name "building".
    /// </summary>
    public void LoadModelForAnimal(Transform buildParent, BuildingType buildingType, bool locked)
    {
        buildParent.gameObject.SetActive(true);

        var bgBuilding = buildParent.FindChild("bg/Wikipedia interface_Normal_01");
        if (bgBuilding != null)
        {
            bgBuilding.GetComponent<SpriteRenderer>().color = locked ? lockedBGColor : normalBGColor;
        }

        var building = buildParent.FindChild("building");
        if (building != null)
        {
            // Detaching first takes the old copy out of buildParent at once, because Destroy only
            // takes effect at the end of the frame.
            building.parent = null;
            Destroy(building.gameObject);
        }

        for (int i = 0; i < buildingModels.Length; i++)
        {
            if (buildingModels[i] != null && buildingModels[i].buildingType == buildingType)
            {
                EncyclopediaBuilding model = Instantiate(buildingModels[i]);
                // The name lets the next call find and replace this copy.
                model.name = "building";
                model.GetComponent<BoxCollider>().enabled = false;
                model.transform.parent = buildParent;
                model.transform.localPosition = Vector3.zero;
                model.transform.localScale = Vector3.one;
                model.transform.localRotation = Quaternion.Euler(Vector3.zero);
                model.UpdateMaterial(singleColorMaterial);
                break;
            }
        }
    }

    /// <summary>
    /// The locked overlay and model are touched only when a model of this type exists. With
    /// lockMode true, a locked building gets the overlay but no model, so the slot shows only its
    /// background.
    /// </summary>
    void LoadModel(Transform buildParent, BuildingType buildingType, bool lockMode = true)
    {
        buildParent.gameObject.SetActive(true);

        var bgBuilding = buildParent.FindChild("bg/Wikipedia interface_Normal_01");
        if (bgBuilding != null)
        {
            bgBuilding.GetComponent<SpriteRenderer>().color = isBuildingUnlocked ? normalBGColor : lockedBGColor;
        }

        for (int i = 0; i < buildingModels.Length; i++)
        {
            if (buildingModels[i] != null && buildingModels[i].buildingType == buildingType)
            {
                var bgLocked = buildParent.FindChild("bg/Wikipedia interface_Building");
                if (bgLocked != null)
                {
                    bgLocked.gameObject.SetActive(!isBuildingUnlocked);
                }

                if (!lockMode || isBuildingUnlocked)
                {
                    Transform model = Instantiate(buildingModels[i]).transform;
                    EncyclopediaBuilding modelBuilding = model.GetComponent<EncyclopediaBuilding>();
                    // With the collider off, raycasts don't hit the copy.
                    model.GetComponent<BoxCollider>().enabled = false;
                    model.parent = buildParent;
                    model.localPosition = Vector3.zero;
                    model.localScale = Vector3.one;
                    model.localRotation = Quaternion.Euler(Vector3.zero);
                    modelBuilding.UpdateMaterial(singleColorMaterial);
                }

                break;
            }
        }
    }

    void Clear()
    {
        ClearContainer(firstBuild);
        ClearContainer(sencondBuildOne);
        ClearContainer(sencondBuildOneThree);
        ClearContainer(sencondBuildTwoTwo);
        ClearContainer(sencondBuildThreeThree);
    }

    /// <summary>
    /// Inside each slot it destroys every child except "bg" and then hides the slot. It walks the
    /// children backwards so indexes stay valid while it goes.
    /// </summary>
    void ClearContainer(Transform container)
    {
        for (int i = 0; i < container.childCount; i++)
        {
            var child = container.GetChild(i);
            for (int j = child.childCount - 1; j >= 0; j--)
            {
                var building = child.GetChild(j);
                if (building.name != "bg")
                {
                    Destroy(building.gameObject);
                }
            }

            child.gameObject.SetActive(false);
        }
    }
}
