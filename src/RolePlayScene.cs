/*
 * Runs one building's role-play mode from entry to exit. Initilaize must come first, since it
 * supplies the camera controller and the callback that returns to the map. StartScene or
 * TutorialStartScene records the building and animal, puts the animal into its enter state and
 * loads the building's scene by type name. When loading ends, the first root RPMHouse becomes
 * CurrentHouse and the StartHouse coroutine moves the drag plane, camera, clipping planes and
 * animal in, then wires the back button. StopHouse restores the saved values, hands the animals
 * back to the map, unloads the scene and clears the state so another building can be entered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class RolePlayScene : MonoBehaviour
{
    /// <summary>
    /// Set by Initilaize and invoked by StopHouse once the zoom-out wait has passed.
    /// </summary>
    public static Action GoToMapScene;

    /// <summary>
    /// Static, so IsGameInRPM and CurrentBuilding can be read without an instance; cleared at the
    /// end of StopHouse and on destroy.
    /// </summary>
    private static City2Building currentBuilding;

    [SerializeField]
    private UnderSceneCollider underSceneCollider;

    [SerializeField]
    private float cameraMoveTime = 1;
    [SerializeField]
    private float animalMoveInTime = 1;

    /// <summary>
    /// These hold the serialized durations so that TutorialStartScene can zero them and the end of
    /// StartHouse can restore them.
    /// </summary>
    private float tutorialCameraMoveTime = 0;
    private float tutorialAnimalMoveInTime = 0;
    public static City2Building CurrentBuilding { get { return currentBuilding; } }

    public static bool IsGameInRPM { get { return currentBuilding != null; } }
    public static RPMHouse CurrentHouse { get; private set; }

    public static Transform DraggingParent { get { return CurrentHouse != null ? CurrentHouse.transform : null; } }

    private static bool isGameInRPM = false;

    private City2Animal animal;
    private City2CameraController city2CameraController;

    /// <summary>
    /// Returned by ApplyCameraSettings when entering and applied again when leaving.
    /// </summary>
    private CameraSettings cameraSettingsBackup;

    /// <summary>
    /// Drag-plane position before it is moved onto the house's DraggingPlane, restored in
    /// StopHouse.
    /// </summary>
    private Vector3 planeControllerPosition;

    private Vector3 upperClippingReferenceBackup;
    private Vector3 lowerClippingReferenceBackup;

    /// <summary>
    /// Cached when hiding is turned on and reused to turn it off, then nulled so the next building
    /// computes its own neighbours.
    /// </summary>
    private List<City2Building> neighbourBuildings;

    FSMStateAnimal_EnterRPM animalState;

    private void OnDestroy()
    {
        currentBuilding = null;
    }

    public void Initilaize(City2CameraController cameraController, Action goToMapDelegate)
    {
        city2CameraController = cameraController;
        GoToMapScene = goToMapDelegate;
        TutorialRecordAniamtionTime();
    }

    public void StartScene(City2Building city2Building,City2Animal animal)
    {
        Debug.Log("jalralin--------------29");
        TutorialRecordAniamtionTime();
        LoadAdditionalLevel(city2Building,animal);
    }

    public void TutorialStartScene(City2Building city2Building, City2Animal animal)
    {
        Debug.Log("jalralin--------------30");
        TutorialRecordAniamtionTime();
        // Zero durations make the animal's walk-in and the camera move instant; the loader also
        // receives sync set to false.
        animalMoveInTime = 0;
        cameraMoveTime = 0;
        LoadAdditionalLevel(city2Building, animal, false);
    }

    private void TutorialRecordAniamtionTime()
    {
        Debug.Log("jalralin--------------31");
        tutorialAnimalMoveInTime = animalMoveInTime;
        tutorialCameraMoveTime = cameraMoveTime;
    }

    private void TutorialResetAnimationTime()
    {
        animalMoveInTime = tutorialAnimalMoveInTime;
        cameraMoveTime = tutorialCameraMoveTime;
    }

    private void LoadAdditionalLevel(City2Building city2Building,City2Animal animal,bool sync = true)
    {
        Debug.Log("jalralin--------------32");
        // A second start is ignored while a building or animal is still recorded; StopHouse clears
        // both.
        if (currentBuilding != null || this.animal != null)
        {
            return;
        }

        currentBuilding = city2Building;
        this.animal = animal;
        currentBuilding.TryRecordAnimalInBuilding(animal);

        // The as-cast yields null when the state is not FSMStateAnimal_EnterRPM, and StartHouse
        // then skips the walk-in.
        animalState = this.animal.AnimalFSMHelper.SetTransitionStateID((int)Animal_State.EnterRPM) as FSMStateAnimal_EnterRPM;

        if (currentBuilding != null)
        {
            if (City2CharacterManager.Instance != null && City2CharacterManager.Instance.AnimalManagerHelper != null)
            {
                City2CharacterManager.Instance.AnimalManagerHelper.ToggleUIAnimalDragEvent(false);
            }

            // The scene name is the building type's name; StopHouse unloads by the same name.
            City2Loader.LoadAdditionalLevel(currentBuilding.Type.ToString(), OnLoadHouseSceneFinish, sync);

        }
        else
        {
            Debug.LogError("RolePlayScene: current building is null!");
        }
    }

    private void CheckCameraHideBuilding(bool enableHide)
    {
        Debug.Log("jalralin--------------33");
        if (neighbourBuildings == null)
        {
            neighbourBuildings = TileTypeChecker.GetNeighbourBuildings(currentBuilding);
        }

        for (int i = 0; i < neighbourBuildings.Count; i++)
        {
            RPMHideFromCamera hide = neighbourBuildings[i].GetComponent<RPMHideFromCamera>();
            if (hide != null)
            {
                if (enableHide)
                {
                    hide.enabled = true;
                }
                else
                {
                    hide.DisableHide();
                }
            }
        }

        if (!enableHide)
        {
            neighbourBuildings = null;
        }
    }

    private void OnLoadHouseSceneFinish(Scene houseScene)
    {
        Debug.Log("jalralin--------------34");
        CheckCameraHideBuilding(true);

        // New objects are created in the active scene, so this keeps them in the house scene.
        SceneManager.SetActiveScene(houseScene);
        CurrentHouse = null;
        GameObject[] roots = houseScene.GetRootGameObjects();
        // The first root object carrying an RPMHouse wins; a scene without one logs an error and
        // never starts.
        for (int i = 0; i < roots.Length; i++)
        {
            CurrentHouse = roots[i].GetComponent<RPMHouse>();
            if (CurrentHouse != null)
            {
                break;
            }
        }
        if (CurrentHouse != null)
        {
            StartCoroutine(StartHouse());
        }
        else
        {
            Debug.LogError("RolePlayScene: no RPMHouse found!");
        }
    }

    /// <summary>
    /// Skips scene loading, neighbour hiding and the animal set-up, and starts the house directly.
    /// </summary>
    public void EditorStartRolePlayScene(City2Building building, RPMHouse house)
    {
        Debug.Log("jalralin--------------35");
        currentBuilding = building;
        CurrentHouse = house;
        StartCoroutine(StartHouse());
    }

    IEnumerator StartHouse()
    {
        Debug.Log("jalralin--------------36");
        AdsManager2.Instance.playFullVideoAds(gameObject, "", 101);
        City2MusicPlayer.PlayMusic(MusicType.RolePlayMode);
        RolePlaySoundHelper.PlaySound("ZoomIn");
        City2EnvironmentManager.ToggleRain(false);

        currentBuilding.ShowRPMModel();

        if (City2CharacterManager.Instance != null)
        {
            planeControllerPosition = City2CharacterManager.Instance.AnimalManagerHelper.PlaneController.transform.position;
            City2CharacterManager.Instance.AnimalManagerHelper.PlaneController.transform.position = CurrentHouse.DraggingPlane.transform.position;
        }

        CurrentHouse.Initilaize(currentBuilding);

        // Before the BM tutorial is finished, the animal idles at a fixed local pose instead of
        // walking to a random start point.
        if (!TutorialManager.IsBMFinished)
        {
            animal.AnimalFSMHelper.SetTransitionStateID((int)Animal_State.Idle);
            animal.transform.localPosition = new Vector3(1.38f, 0.19f, 1.73f);
            animal.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else if (animalState != null)
        {
            animalState.MoveTo(CurrentHouse.GetRandomStartPoint(), animalMoveInTime, CurrentHouse.ItemScale);
        }

        // Both the camera and the clipping planes move over cameraMoveTime, and their previous
        // values are kept for the way out.
        cameraSettingsBackup = city2CameraController.ApplyCameraSettings(CurrentHouse.RPMCameraSettings, cameraMoveTime, false);

        city2CameraController.GetComponent<CameraClippingPlanesHelper>().UpdateClippingPlanes(CurrentHouse.UpperClippingReference, CurrentHouse.LowerClippingReference, cameraMoveTime, out upperClippingReferenceBackup, out lowerClippingReferenceBackup);

        // UI and dragging are enabled only after the camera move completes.
        yield return new WaitForSeconds(cameraMoveTime);

        if (animal != null)
        {
            animal.InitializeAnimalInRPM();
        }

        if (underSceneCollider != null)
        {
            underSceneCollider.SetRespawnPositions();
        }

        if (City2UI.Instance != null)
        {
            City2UI.Instance.ToogleLeftSpaceSpriteRenderer(true);
            City2UI.Instance.UpdateSpaceLeftForAnimalInBuilding(currentBuilding.GetSpaceLeftInBuilding());
            // The back button and animal panel appear only after the BM tutorial; the hint shows
            // while the element tutorial is unfinished.
            if (TutorialManager.IsBMFinished)
            {
                City2UI.Instance.ShowButton(UIButtonType.Back);
                City2UI.Instance.ShowPanel(UIPanelType.Animal, true, false);
            }
            if (!TutorialManager.IsElementFinished)
                City2UI.Instance.ShowButtonHint(UIButtonType.Back);
            // Unsubscribed in StopHouse, so each visit adds one handler.
            City2UI.Instance.OnUIButton += OnUIButton;
        }

        if (City2CharacterManager.Instance != null && City2CharacterManager.Instance.AnimalManagerHelper != null)
        {
            City2CharacterManager.Instance.AnimalManagerHelper.ToggleUIAnimalDragEvent(true);
            // A building already full keeps the bar greyed and its drags off.
            City2CharacterManager.Instance.AnimalManagerHelper.UpdateUIAnimalTriggerAndVisualOnBar(currentBuilding.GetSpaceLeftInBuilding());
        }

        // Undoes the zeroing done by TutorialStartScene for later visits.
        TutorialResetAnimationTime();
    }

    void OnUIButton(UIButtonType type)
    {
        if (type == UIButtonType.Back)
        {
            StopScene();
        }
    }

    public void StopScene()
    {
        // Drags are turned off at once, so nothing can be dragged during the zoom-out.
        if (City2CharacterManager.Instance != null && City2CharacterManager.Instance.AnimalManagerHelper != null)
        {
            City2CharacterManager.Instance.AnimalManagerHelper.ToggleUIAnimalDragEvent(false);
        }

        StartCoroutine(StopHouse());
    }

    IEnumerator StopHouse()
    {
        Debug.Log("jalralin--------------37");
        RolePlaySoundHelper.PlaySound("ZoomOut");
        City2EnvironmentManager.ToggleRain(true);
        CheckCameraHideBuilding(false);

        City2UI.Instance.ToogleLeftSpaceSpriteRenderer(false);
        City2UI.Instance.HideButton(UIButtonType.Back);
        City2UI.Instance.StopButtonHint(UIButtonType.Back);
        City2UI.Instance.OnUIButton -= OnUIButton;
        City2CharacterManager.Instance.AnimalManagerHelper.PlaneController.transform.position = planeControllerPosition;

        if (CurrentHouse != null)
        {
            City2CharacterManager.Instance.AnimalManagerHelper.ToggleAllUIAnimalsSelectedIndication(false);
            City2CharacterManager.Instance.ToggleVehiclesParent(true);
            CurrentHouse.PlayCloseHouseAnimation();
            // Colliders of animals in the building are turned off while the camera pulls back.
            for (int i = 0; i < currentBuilding.AnimalsInBuildingList.Count; i++)
            {
                currentBuilding.AnimalsInBuildingList[i].ToggleCollider(false);
            }

            city2CameraController.ApplyCameraSettings(cameraSettingsBackup, cameraMoveTime, false);

            city2CameraController.GetComponent<CameraClippingPlanesHelper>().UpdateClippingPlanes(upperClippingReferenceBackup, lowerClippingReferenceBackup, cameraMoveTime);

            yield return new WaitForSeconds(cameraMoveTime);
            // The map callback runs before the house sets its animals up for the map scene and
            // before the building's list is cleared.
            if (GoToMapScene != null)
            {
                GoToMapScene();
            }
            CurrentHouse.SetupAnimalsForMapScene();
            currentBuilding.AnimalsInBuildingList.Clear();

            // Listeners get the restored camera's distance to the ground.
            if (city2CameraController.OnCameraZoom != null)
                city2CameraController.OnCameraZoom(city2CameraController.GetDistanceFromCameraToGround());
            CurrentHouse = null;

            currentBuilding.ShowMapSceneModel();

            SceneManager.UnloadScene(currentBuilding.Type.ToString());

            // Clearing this ends role-play mode through IsGameInRPM; the animal is cleared too, so
            // the next visit is taken.
            currentBuilding = null;
            animal = null;
            animalState = null;

            if (City2CharacterManager.Instance != null && City2CharacterManager.Instance.AnimalManagerHelper != null)
            {
                // A space count of 1 keeps the bar from being treated as full once back on the
                // map.
                City2CharacterManager.Instance.AnimalManagerHelper.UpdateUIAnimalTriggerAndVisualOnBar(1);
                City2CharacterManager.Instance.AnimalManagerHelper.ToggleUIAnimalDragEvent(true);
            }
        }

    }

}
