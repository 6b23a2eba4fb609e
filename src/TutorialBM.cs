/*
 * Runs a building tutorial in three externally triggered steps that must come in order.
 * StartTutorial hides the rotate and time buttons and builds a civic building at screen centre.
 * GoToRPM takes the first enabled hippo, moves it onto that building and starts RunningStep, which
 * opens the role-play scene and fits a hat. WalkOut plays the exit sequence, closes the scene,
 * saves the map, and only then marks and saves the tutorial finished. Each step reads state left
 * by the step before: the building, then the hippo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialBM {

  City2Building building;
  City2Building secondBuilding;

  City2Animal hippoAnimal;
  City2Animal pandaAnimal;

  TutorialSaveData tutorialSaveData;

  public void Clear() {

  }

  public bool IsFinished {
    get { return tutorialSaveData.BMState == TutorialState.finish; }
  }

  public void InitTutorial() {
    tutorialSaveData = TutorialManager.Instance.tutorialSaveData;
  }

  public void StartTutorial() {
    if( tutorialSaveData.BMState == TutorialState.start || IsFinished ) {
      return;
    }

    // The start state is only held in memory here; the single SaveTutorialData call in this class
    // comes at the end of WalkOutProgress.
    tutorialSaveData.BMState = TutorialState.start;

    City2UI.Instance.HideButton( UIButtonType.LeftRotate );
    City2UI.Instance.HideButton( UIButtonType.RightRotate );
    City2UI.Instance.HideButton( UIButtonType.Time );

    // Integer division gives the pixel centre; for example, a 1335×750 screen yields (667, 375).
    building = TutorialManager.Instance.mapScene.city2Builder.TutorialBuild( new Vector3( Screen.width / 2, Screen.height / 2, 0f ) , ElementType.Civic );
  }

  public void GoToRPM() {
    if( IsFinished ) {
      return;
    }

    City2UI.Instance.HideButton( UIButtonType.LeftRotate );
    City2UI.Instance.HideButton( UIButtonType.RightRotate );
    City2UI.Instance.HideButton( UIButtonType.Time );

    List<City2Animal> allAnimalsOnMapScene = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene();

    // Only the first hippo is taken. Its script is disabled and its speech bubble stopped so that
    // it stays put on the building.
    for( var i = 0; i < allAnimalsOnMapScene.Count; i++ ) {
      if( allAnimalsOnMapScene[i].Type == CharactorType.Hippo ) {
        City2CharacterManager.Instance.CharactorObjectPool.EnableOrSpawnAnimals( allAnimalsOnMapScene[i].Type, false, allAnimalsOnMapScene[i] );

        hippoAnimal = allAnimalsOnMapScene[i];
        hippoAnimal.transform.position = building.transform.position;
        hippoAnimal.AnimalSpeechBubble.StopSpeechBubble();
        hippoAnimal.enabled = false;
        break;
      }
    }

    TutorialManager.Instance.StartCoroutine( RunningStep() );
  }

  public void WalkOut() {
    if( IsFinished ) {
      return;
    }

    TutorialManager.Instance.StartCoroutine( WalkOutProgress() );
  }

  IEnumerator WalkOutProgress() {
    // The sequence begins one frame after WalkOut is called.
    yield return null;

    LockMouse();
    TutorialManager.Instance.LockCamera();

    Animation pathAnimation = RolePlayScene.CurrentHouse.transform.FindChild( "House@HoppaHello" ).GetComponent<Animation>();
    Transform pathPoint = pathAnimation.transform.FindChild( "Point_Animal" );

    Transform originalParent = hippoAnimal.transform.parent;

    // Parenting the hippo to the animated point makes the house animation carry it along the
    // walk-out path.
    hippoAnimal.transform.parent = pathPoint;
    hippoAnimal.AnimalSpeechBubble.StopSpeechBubble();
    pathAnimation.Play( "HoppaHello" );
    hippoAnimal.AnimationPlayer.Play( AnimalAnimationEnum.HoppaHello );
    hippoAnimal.SoundHelper.PlaySound( "Hello" );

    // The door opens 4.6 s into the animation, and the hippo is detached 3 s later.
    yield return new WaitForSeconds( 4.6f );

    RolePlayScene.CurrentHouse.GetComponentInChildren<DoorTransform>().Open();

    yield return new WaitForSeconds( 3 );

    hippoAnimal.transform.parent = originalParent;
    hippoAnimal.AnimalFSMHelper.SetTransitionStateID( CharactorState.Move );

    // The hippo sits in Move for two frames before it is set to HideInHome.
    yield return null;
    yield return null;

    hippoAnimal.AnimalFSMHelper.SetTransitionStateID( CharactorState.HideInHome );

    RolePlayScene.CurrentHouse.GetComponentInChildren<DoorTransform>().Close();

    yield return new WaitForSeconds( 0.5f );

    // The camera is unlocked and the role-play scene stopped half a second after the door closes.
    TutorialManager.Instance.UnlockCamera( false );
    TutorialManager.Instance.rolePlayScene.StopScene();

    hippoAnimal.AnimalFSMHelper.SetTransitionStateID( CharactorState.HideInHome );

    yield return new WaitForSeconds( 2 );

    hippoAnimal.AnimalFSMHelper.SetTransitionStateID( CharactorState.HideInHome );
    hippoAnimal.AnimationPlayer.Play( AnimalAnimationEnum.Waving );
    hippoAnimal.SoundHelper.PlaySound( "Excited" );

    yield return new WaitForSeconds( 1.5f );

    // Map data is saved first. The finished flag is then written and saved, and the manager is
    // handed the hippo.
    TutorialManager.Instance.mapScene.SaveData( true );

    tutorialSaveData.BMState = TutorialState.finish;
    TutorialManager.Instance.SaveTutorialData();

    TutorialManager.Instance.TutorialBMFinishCallback( hippoAnimal );

    UnlockMouse();
  }

  TutorialPanel tutorialPanel {
    get { return TutorialPanel.Instance; }
  }


  IEnumerator RunningStep() {

    yield return null;

    TutorialManager.Instance.mapScene.TutorialAnimalPutOnBuilding( hippoAnimal );
   

    TutorialManager.Instance.rolePlayScene.TutorialStartScene( building , hippoAnimal );

    // The hat is created at once, but it is only initialized once the current house and its
    // dragging plane both exist. The loop polls every frame until then.
    RPMItem hat = GameObject.Instantiate<RPMItem>( TutorialManager.Instance.hat );
    while( RolePlayScene.CurrentHouse == null || RolePlayScene.CurrentHouse.DraggingPlane == null ) {
      yield return null;
    }

    hat.Initialize( RolePlayScene.CurrentHouse.DraggingPlane );

    // The hat goes on the first Hat attach point only. If the hippo has none, the hat stays
    // unattached.
    for( var i = 0; i < hippoAnimal.AnimalAttachPoints.Length; i++ ) {
      if( hippoAnimal.AnimalAttachPoints[i].Type == AnimalAttachPointType.Hat ) {
        hippoAnimal.AnimalAttachPoints[i].TryAttachImmediatly( hat, true );
        break;
      }
    }
  }

  /// <summary>
  /// Shows the same role-play mask that the animal tutorial uses to block input during scripted
  /// sequences.
  /// </summary>
  void LockMouse() {
    tutorialPanel.rpmMask.gameObject.SetActive( true );
  }

  void UnlockMouse() {
    tutorialPanel.rpmMask.gameObject.SetActive( false );
  }
}
