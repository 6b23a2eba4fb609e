/*
 * A trigger under a vehicle that picks up a waiting animal, but only while that vehicle is in the
 * Fly state. A qualifying animal must be queueing at the train station and not yet bound. When one
 * enters, the vehicle drops to TrafficIdle, the animal is bound to it, and the animal switches to
 * BusWaiting.
 */
using UnityEngine;

public class City2TriggerTrain : City2TriggerBase {
  City2Traffic traffic;

  public City2Traffic Traffic {
    get { return traffic; }
  }

  public Transform BusWaitPoint;
  public Transform BusExitPoint;

  public void Awake() {
    if( traffic == null ) {
      traffic = this.GetComponentInParent<City2Traffic>();
    }
  }

  void OnTriggerEnter( Collider collider ) {
    // Contacts are ignored entirely unless the owning vehicle is flying.
    if( traffic.TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.Fly ) {
      return;
    }

    var charactorTrigger = collider.GetComponent<City2CharactorTriggerHelper>();
    if( charactorTrigger == null ) {
      return;
    }

    var layer = collider.gameObject.layer;
    // The BoundCharactor test stops a second vehicle from claiming an animal that is already
    // bound. The cast to City2Animal relies on the Panda-to-Penguin type range holding only
    // animals.
    if( charactorTrigger.Charactor.Type > CharactorType.Panda && charactorTrigger.Charactor.Type <= CharactorType.Penguin
      && ( 1 << layer == City2Layer.Character ) 
      && ( (City2Animal)charactorTrigger.Charactor ).AnimalFSMHelper.FsmSystem.CurrentStateID ==  CharactorState.TrainStationQueueing
      && ( (City2Animal)charactorTrigger.Charactor ).BoundCharactor == null ) {

      // After pickup the vehicle is no longer in Fly, so later entries are ignored until it flies
      // again.
      traffic.TrafficFSMHelper.SetTransitionStateID( CharactorState.TrafficIdle );
      ( (City2Animal)charactorTrigger.Charactor ).BoundCharactor = traffic;
      ( (City2Animal)charactorTrigger.Charactor ).AnimalFSMHelper.SetTransitionStateID( CharactorState.BusWaiting );
    }
  }
}
