/*
 * A one-time hippo intro for the animal tutorial. InitTutorial must run first, because the state
 * properties read the save data it binds. StartTutorial marks the tutorial finished and saves at
 * once, puts up the input mask, and picks the first enabled hippo on the map. The HoppaHello
 * coroutine is hosted on TutorialManager, since this class is not a MonoBehaviour. IsAnimating
 * stays true while that coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class TutorialAnimal {
  TutorialSaveData tutorialSaveData;
  bool isAnimating;

  public bool IsFinished {
    get { return tutorialSaveData.AnimalState == TutorialState.finish; }
  }

  public bool IsAnimating {
    get { return isAnimating; }
  }

  public bool IsStarted {
    get { return tutorialSaveData.AnimalState == TutorialState.start; }
  }

  TutorialPanel tutorialPanel {
    get { return TutorialPanel.Instance; }
  }

  City2CameraController cameraController {
    get { return TutorialManager.Instance.cameraController; }
  }

  public void Clear() {

  }

  public void InitTutorial() {
    this.tutorialSaveData = TutorialManager.Instance.tutorialSaveData;
  }

  public void StartTutorial() {
    if( tutorialSaveData.AnimalState == TutorialState.start || IsFinished ) {
      return;
    }

    // The finished state is saved before the animation runs, so the intro does not replay even if
    // it is cut short.
    tutorialSaveData.AnimalState = TutorialState.finish;
    TutorialManager.Instance.SaveTutorialData();

    // The mask blocks input for the whole animation and is hidden at the end of HoppaHello (or
    // at once when no hippo is found).
    tutorialPanel.rpmMask.gameObject.SetActive( true );

    List<City2Animal> allAnimalsOnMapScene = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene();

    // The searching flag keeps the first hippo found; later hippos in the list do not replace it.
    bool searching = true;
    City2Animal hoppa = null;
    for( var i = 0; i < allAnimalsOnMapScene.Count; i++ ) {
      if( searching && allAnimalsOnMapScene[i].Type == CharactorType.Hippo ) {
        searching = false;
        hoppa = allAnimalsOnMapScene[i];
      }
    }

    // With no hippo on the map there is nothing to show: the mask comes off and the tutorial ends.
    if( hoppa == null ) {
      tutorialPanel.rpmMask.gameObject.SetActive( false );
      return;
    }

    TutorialManager.Instance.StartCoroutine( HoppaHello( hoppa ) );
  }

  /// <summary>
  /// Timeline: a 0.5 s pause, then the UI model is swapped for the scene hippo and the jump lasts
  /// 2.55 s. It is reparented and tweened up 5 units while shrinking to 0.55 over 1 s, rotated at
  /// +0.5 s, and lands at +1 s. At +0.6 s it is snapped to the ground, about 4.65 s in all.
  /// </summary>
  IEnumerator HoppaHello( City2Animal hoppa ) {
    isAnimating = true;

    hoppa.AnimalFSMHelper.SetTransitionStateID( CharactorState.Vehiclefront );
    yield return new WaitForSeconds( 0.5f );

    hoppa.BoundUiOrSceneAnimal.transform.FindChild( "AnimalModel" ).gameObject.SetActive( false );

    // Disabling the component stops its Update while the script drives the transform. It is
    // re-enabled once the hippo is back on the ground.
    hoppa.enabled = false;

    Vector3 pos = hoppa.BoundUiOrSceneAnimal.transform.position;
    Transform originalParent = hoppa.transform.parent;
    // The scene hippo takes the UI animal's place, 2 units lower in z, with the same scale and
    // rotation. The UI model is hidden meanwhile.
    hoppa.transform.parent = hoppa.BoundUiOrSceneAnimal.transform.parent;
    hoppa.transform.position = new Vector3( pos.x, pos.y, pos.z - 2f );
    hoppa.transform.localScale = hoppa.BoundUiOrSceneAnimal.transform.localScale;
    hoppa.transform.localRotation = hoppa.BoundUiOrSceneAnimal.transform.localRotation;

    hoppa.AnimationPlayer.Play( AnimalAnimationEnum.UIjump );

    hoppa.SoundHelper.PlaySound( "Hello" );
    yield return new WaitForSeconds( 2.55f );

    hoppa.transform.parent = originalParent;
    hoppa.transform.DOScale( new Vector3( 0.55f, 0.55f, 0.55f ), 1f ).SetEase( Ease.InCubic );
    hoppa.transform.DOLocalMove( hoppa.transform.localPosition + new Vector3( 0, 5f, 0 ), 1f ).SetEase( Ease.OutBack );
    hoppa.BoundUiOrSceneAnimal.transform.FindChild( "AnimalModel" ).gameObject.SetActive( true );

    yield return new WaitForSeconds( 0.5f );

    hoppa.transform.DOLocalRotate( new Vector3( 35, 180, 0 ), 0.4f ).SetEase( Ease.Linear );

    yield return new WaitForSeconds( 0.5f );

    hoppa.AnimationPlayer.Play( AnimalAnimationEnum.Land );
    yield return new WaitForSeconds( 0.6f );

    pos = hoppa.transform.position;
    // The hippo's position is converted to a screen point through the UI camera. That point is
    // then cast onto the drag surface with the main camera to find where it lands.
    pos = hoppa.AnimalUIHelper.UICamera.WorldToScreenPoint( pos );
    pos.z = 0;

    var surfacePos = hoppa.DpDrag.planeController.RaycastTouchPointOnSurface( pos, Camera.main, hoppa.DpDrag, true );

    RaycastHit hit;
    // If the downward raycast hits a tile or the map, the hippo is placed on the hit point;
    // otherwise it stays where it is.
    if( City2Raycaster.Raycast( surfacePos.Value, out hit, City2Layer.Tile | City2Layer.Map ) ) {
      hoppa.transform.position = hit.point;
    }

    hoppa.transform.localScale = Vector3.one;
    hoppa.transform.localRotation = Quaternion.Euler( new Vector3( 0, 180, 0 ) );
    hoppa.enabled = true;
    hoppa.AnimalFSMHelper.SetTransitionStateID( CharactorState.Move );

    hoppa.AnimationPlayer.Play( AnimalAnimationEnum.Walk01 );
    tutorialPanel.rpmMask.gameObject.SetActive( false );
    isAnimating = false;
  }

}
