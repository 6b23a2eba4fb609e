/*
 * A trigger under a traffic vehicle that holds back other vehicles. A vehicle entering it is
 * stopped if it is heading roughly the way the trigger faces. While the owning vehicle is idle,
 * vehicles that stay inside are set to TrafficIdle, or back to Drive if they face opposite the
 * owner. Leaving the trigger sets a vehicle back to Drive. Vehicles that this trigger stopped are
 * recorded so that disabling it releases them, and the record is cleared on enable.
 */
using UnityEngine;
using System.Collections.Generic;


public class City2TriggerTraffic : City2TriggerBase {
  /// <summary>
  /// The vehicle that owns this trigger; if it is left empty in the inspector, Awake fills it from
  /// the nearest City2Traffic in the parents.
  /// </summary>
  [SerializeField] private City2Traffic traffic;
  /// <summary>
  /// Holds only the vehicles this trigger itself switched into TrafficStop; OnDisable releases
  /// exactly these.
  /// </summary>
  List<City2Traffic> trafficsInCurrTraffic = new List<City2Traffic>();

  public void Awake() {
    if( traffic == null ) {
      traffic = this.GetComponentInParent<City2Traffic>();
    }
  }

  void OnEnable() {
    trafficsInCurrTraffic.Clear();
  }

  void OnTriggerEnter(Collider collider) {
    var charactorTrigger = collider.GetComponent<City2CharactorTriggerHelper>();
    // Colliders without the helper are skipped, and so is the owner's own collider, so the vehicle
    // never stops itself.
    if( charactorTrigger == null || charactorTrigger.Charactor.gameObject == traffic.gameObject ) {
      return;
    }

    var layer = collider.gameObject.layer;
    // The type test relies on enum order: Bus is excluded and PoliceCar included. A positive dot
    // product means the other vehicle heads within 90 degrees of the trigger's forward, so
    // crossing or oncoming traffic is not stopped.
    if( charactorTrigger.Charactor.Type > CharactorType.Bus && charactorTrigger.Charactor.Type <= CharactorType.PoliceCar 
      && (1 << layer == City2Layer.Character) && Vector3.Dot(this.transform.forward, charactorTrigger.Charactor.transform.forward) > 0 ) {

      // A vehicle already in TrafficStop is neither re-transitioned nor recorded here.
      if( ( (City2Traffic)charactorTrigger.Charactor ).TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.TrafficStop ) {
        ( (City2Traffic)charactorTrigger.Charactor ).TrafficFSMHelper.SetTransitionStateID( CharactorState.TrafficStop );
        if( !trafficsInCurrTraffic.Contains( (City2Traffic)charactorTrigger.Charactor ) ) {
          trafficsInCurrTraffic.Add( (City2Traffic)charactorTrigger.Charactor );
        }
      }
    }
  }

  void OnTriggerStay( Collider collider ) {
    // Vehicles inside are only managed while the owner itself is idling.
    if( traffic.TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.TrafficIdle ) {
      return;
    }

    var charactorTrigger = collider.GetComponent<City2CharactorTriggerHelper>();
    if( charactorTrigger == null || charactorTrigger.Charactor.gameObject == traffic.gameObject ) {
      return;
    }

    var layer = collider.gameObject.layer;
    if( charactorTrigger.Charactor.Type > CharactorType.Bus && charactorTrigger.Charactor.Type <= CharactorType.PoliceCar
      && (1 << layer == City2Layer.Character) && Vector3.Dot(this.transform.forward, charactorTrigger.Charactor.transform.forward) > 0 ) {
      // A dot product below -0.9 means the two headings are more than about 154 degrees apart.
      // Such a vehicle is treated as opposite traffic and allowed to drive on.
      if( Vector3.Dot( charactorTrigger.Charactor.transform.forward.normalized, traffic.transform.forward.normalized ) < -0.9f ) {
        ( (City2Traffic)charactorTrigger.Charactor ).TrafficFSMHelper.SetTransitionStateID( CharactorState.Drive );
        
      } else {
        // The state check avoids re-issuing the same transition on every physics step while the
        // vehicle stays inside.
        if( ( (City2Traffic)charactorTrigger.Charactor ).TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.TrafficIdle) {
          ( (City2Traffic)charactorTrigger.Charactor ).TrafficFSMHelper.SetTransitionStateID( CharactorState.TrafficIdle );
        }
      }
    }
  }

  void OnTriggerExit( Collider collider ) {
    var charactorTrigger = collider.GetComponent<City2CharactorTriggerHelper>();
    if( charactorTrigger == null || charactorTrigger.Charactor.gameObject == traffic.gameObject ) {
      return;
    }

    var layer = collider.gameObject.layer;
    if( charactorTrigger.Charactor.Type > CharactorType.Bus && charactorTrigger.Charactor.Type <= CharactorType.PoliceCar
      && (1 << layer == City2Layer.Character) && Vector3.Dot(this.transform.forward, charactorTrigger.Charactor.transform.forward) > 0 ) {

      ( (City2Traffic)charactorTrigger.Charactor ).TrafficFSMHelper.SetTransitionStateID( CharactorState.Drive );
      // Exit sets any matching vehicle to Drive, whether or not it was recorded, then drops it
      // from the record.
      if( trafficsInCurrTraffic.Contains( (City2Traffic)charactorTrigger.Charactor ) ) {
        trafficsInCurrTraffic.Remove( (City2Traffic)charactorTrigger.Charactor );
      }
    }
  }

  void OnDisable() {
    for( int i = 0; i < trafficsInCurrTraffic.Count; i++ ) {
      // The Unity null check skips destroyed vehicles, and disabled ones are left alone.
      if( trafficsInCurrTraffic[i] != null && trafficsInCurrTraffic[i].isActiveAndEnabled && trafficsInCurrTraffic[i].TrafficFSMHelper != null ) {
        trafficsInCurrTraffic[i].TrafficFSMHelper.SetTransitionStateID( CharactorState.Drive );
      }
    }
  }
}
