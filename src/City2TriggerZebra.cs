/*
 * Controls a zebra crossing as a small state machine that Update advances every frame. Entering
 * the trigger registers driving vehicles (trains excluded) and captures moving animals, which get
 * entry and exit points and are set to WaitZebra. In OnlyTafficsCross, registered vehicles are set
 * to TrafficWaitZebra until some animal reaches RunZebra. AllWaiting then idles the other vehicles
 * until none is left in TrafficWaitZebra. OnlyAnimalsCross moves running animals to AboveZebra
 * until every animal has left the trigger. Role-play mode or disabling the component resets
 * everything and releases all participants.
 */
using UnityEngine;
using System.Collections.Generic;


public class City2TriggerZebra : City2TriggerBase {
  enum ZebraSate {
    AllWaiting = 0,
    OnlyAnimalsCross = 1,
    OnlyTafficsCross = 2
  }

  /// <summary>
  /// A percentage limited to 0–100 in the inspector.
  /// </summary>
  [Range(0, 100)]
  public int EnableChance;
  ZebraSate zebraState;

  /// <summary>
  /// Passed to each captured animal's wait state when it is captured.
  /// </summary>
  public float MaxWaitingZebraTime = -1;
  /// <summary>
  /// The two ends of the crossing; a captured animal enters at the nearer end and exits at the
  /// farther one.
  /// </summary>
  public Transform[] ZebraPointsArray = new Transform[2];

  /// <summary>
  /// Vehicles registered on entry; they are removed on exit, or during state handling once they are
  /// destroyed or disabled.
  /// </summary>
  List<City2Traffic> trafficsList;
  /// <summary>
  /// Animals captured on entry; HoldsAnimal and every state handler read this list.
  /// </summary>
  List<City2Animal> animalsList;

  public static int CalculatedChance = 0;

  /// <summary>
  /// The lists are rebuilt and the state restarts at OnlyTafficsCross each time the component is
  /// enabled.
  /// </summary>
  void OnEnable() {
    zebraState = ZebraSate.OnlyTafficsCross;
    trafficsList = new List<City2Traffic>();
    animalsList = new List<City2Animal>();
  }

  void OnDisable() {
    ResetZebraStatus(); // 避免关卡在转换过程中disable zebra出现bug
  }

  /// <summary>
  /// True from the animal's capture until it leaves the trigger.
  /// </summary>
  public bool HoldsAnimal( City2Animal animal ) {
    return animalsList.Contains( animal );
  }

  public void Update() {
    // While role-play mode is active, the crossing is reset every frame, so nothing stays
    // registered.
    if( RolePlayScene.IsGameInRPM ) {
      ResetZebraStatus();
      return;
    }

    switch( zebraState ) {
      case ZebraSate.AllWaiting:
        DoAllWait();
        break;
      case ZebraSate.OnlyAnimalsCross:
        DoOnlyAnimalsCross();
        break;
      case ZebraSate.OnlyTafficsCross:
        DoOnlyTrafficsCross();
        break;
    }
  }

  void OnTriggerEnter( Collider collider ) {

    if( RolePlayScene.IsGameInRPM ) {
      return;
    }

    var charactorHelper = collider.GetComponent<City2CharactorTriggerHelper>();
    if( charactorHelper == null ) {
      return;
    }

    var layer = collider.gameObject.layer;
    // Layer check compares a single-bit mask, so City2Layer.Character must be exactly one
    // layer bit.
    if( (1 << layer == City2Layer.Character) ) {
      // traffic
      if( charactorHelper.Charactor.Type > CharactorType.Bus && charactorHelper.Charactor.Type <= CharactorType.PoliceCar
        && charactorHelper.Charactor.Type != CharactorType.Train ) {
        var traffic = charactorHelper.Charactor as City2Traffic;
        // Only vehicles currently in Drive are registered, and each one is registered once.
        if( traffic.TrafficFSMHelper.FsmSystem.CurrentStateID == CharactorState.Drive && !trafficsList.Contains( traffic ) ) {
          trafficsList.Add( traffic );
        }
      }

      // animal
      if( charactorHelper.Charactor.Type > CharactorType.Panda && charactorHelper.Charactor.Type <= CharactorType.Penguin ) {
        var animal = charactorHelper.Charactor as City2Animal;
        // Per-animal cooldown in real time. For example, with a gap of 5 and a last entry at 10, a
        // contact at 14 is ignored (4 < 5) but one at 15 is captured. The timestamp then moves to
        // 15.
        if( animal.AnimalFSMHelper.FsmSystem.CurrentStateID == CharactorState.Move && !animalsList.Contains( animal )
          && Time.realtimeSinceStartup - animal.AnimalFSMHelper.EnterBuildingLastTime >= animal.AnimalFSMHelper.EnterBuildingGapTime ) {
          animal.AnimalFSMHelper.EnterBuildingLastTime = Time.realtimeSinceStartup;

          // Squared distances keep the ordering without a square root. On a tie, point 0 becomes
          // the entry.
          float dist1 = ( ZebraPointsArray[0].position - animal.transform.position ).sqrMagnitude;
          float dist2 = ( ZebraPointsArray[1].position - animal.transform.position ).sqrMagnitude;
          animal.TransformHelper.EnterTrans = dist1 <= dist2 ? ZebraPointsArray[0] : ZebraPointsArray[1];
          animal.TransformHelper.ExitTrans = dist1 <= dist2 ? ZebraPointsArray[1] : ZebraPointsArray[0];

          animal.AnimalFSMHelper.StateAnimalWait.SetMaxTimeForWaitting( MaxWaitingZebraTime );
          animal.AnimalFSMHelper.SetTransitionStateID( CharactorState.WaitZebra );

          animalsList.Add( animal );
        }
      }

    }
  }

  void OnTriggerExit( Collider collider ) {

    if( RolePlayScene.IsGameInRPM ) {
      return;
    }

    var charactorHelper = collider.GetComponent<City2CharactorTriggerHelper>();
    if( charactorHelper == null ) {
      return;
    }

    var layer = collider.gameObject.layer;
    if( (1 << layer == City2Layer.Character) ) {
      // traffic
      if( charactorHelper.Charactor.Type > CharactorType.Bus && charactorHelper.Charactor.Type <= CharactorType.PoliceCar ) {
        var traffic = charactorHelper.Charactor as City2Traffic;
        if( trafficsList.Contains( traffic ) ) {
          trafficsList.Remove( traffic );
        }
        traffic.TrafficFSMHelper.SetTransitionStateID( CharactorState.Drive );
      }

      // animal
      if( charactorHelper.Charactor.Type > CharactorType.Panda && charactorHelper.Charactor.Type <= CharactorType.Penguin ) {
        var animal = charactorHelper.Charactor as City2Animal;
        if( animalsList.Contains( animal ) ) {
          animalsList.Remove( animal );
        }

        // An animal still in one of the zebra states keeps it; any other animal goes back to Move.
        if( animal.AnimalFSMHelper.FsmSystem.CurrentStateID != CharactorState.WaitZebra
    && animal.AnimalFSMHelper.FsmSystem.CurrentStateID != CharactorState.RunZebra
    && animal.AnimalFSMHelper.FsmSystem.CurrentStateID != CharactorState.AboveZebra ) {

          animal.AnimalFSMHelper.SetTransitionStateID( CharactorState.Move );
        }
      }
    }
  }

  void DoAllWait() {
    bool bHasZebraWait = false;
    if( trafficsList.Count > 0 ) {
      // Iterating backwards lets RemoveAt drop entries without skipping the next one.
      for( int i = trafficsList.Count - 1; i >= 0; i-- ) {
        if( trafficsList[i] != null && trafficsList[i].isActiveAndEnabled ) {
          // Vehicles already in TrafficWaitZebra keep the crossing in AllWaiting; the rest are
          // told to idle.
          if( trafficsList[i].TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.TrafficWaitZebra ) {
            trafficsList[i].TrafficFSMHelper.SetTransitionStateID( CharactorState.TrafficIdle );

          } else {
            bHasZebraWait = true;
          }
        } else {
          // A disabled but existing vehicle is released to Drive before it is dropped.
          if( trafficsList[i] != null ) {
            trafficsList[i].TrafficFSMHelper.SetTransitionStateID( CharactorState.Drive );
          }
          trafficsList.RemoveAt( i );
        }
      }

    } else {
      zebraState = ZebraSate.OnlyTafficsCross;
    }

    // Once no vehicle is in TrafficWaitZebra, the state falls back to OnlyTafficsCross. It
    // switches to OnlyAnimalsCross instead if a live animal is running. Dead entries met from the
    // end of the list before that animal are pruned.
    if( !bHasZebraWait ) {
      zebraState = ZebraSate.OnlyTafficsCross;

      if( animalsList.Count > 0 ) {
        for( int i = animalsList.Count - 1; i >= 0; i-- ) {
          if( animalsList[i] != null && animalsList[i].isActiveAndEnabled ) {
            if( animalsList[i].AnimalFSMHelper.FsmSystem.CurrentStateID == CharactorState.RunZebra ) {
              zebraState = ZebraSate.OnlyAnimalsCross;
              break;
            }
          } else {
            animalsList.RemoveAt( i );
          }
        }
      }
    }

    // With no animals left, the state returns to traffic crossing regardless of the vehicles.
    if( animalsList.Count <= 0 ) {
      zebraState = ZebraSate.OnlyTafficsCross;
    }
  }

  void DoOnlyAnimalsCross() {
    // Each running animal is advanced to AboveZebra, while every live vehicle is held in
    // TrafficIdle.
    for( int i = animalsList.Count - 1; i >= 0; i-- ) {
      if( animalsList[i] != null && animalsList[i].isActiveAndEnabled ) {
        if( animalsList[i].AnimalFSMHelper.FsmSystem.CurrentStateID == CharactorState.RunZebra ) {
          animalsList[i].AnimalFSMHelper.SetTransitionStateID( CharactorState.AboveZebra );
        }
      } else {
        animalsList.RemoveAt( i );
      }
    }

    for( int i = trafficsList.Count - 1; i >= 0; i-- ) {
      if( trafficsList[i] != null && trafficsList[i].isActiveAndEnabled ) {
        trafficsList[i].TrafficFSMHelper.SetTransitionStateID( CharactorState.TrafficIdle );
      } else {
        if( trafficsList[i] != null ) {
          trafficsList[i].TrafficFSMHelper.SetTransitionStateID( CharactorState.Drive );
        }
        trafficsList.RemoveAt( i );
      }
    }

    // The animals-only phase lasts until OnTriggerExit has removed every captured animal.
    if( animalsList.Count <= 0 ) {
      zebraState = ZebraSate.OnlyTafficsCross;
    }
  }

  void DoOnlyTrafficsCross() {
    for( int i = 0; i < trafficsList.Count; i++ ) {
      // Vehicles in TrafficStart are left alone; every other registered vehicle is set to
      // TrafficWaitZebra each frame.
      if( trafficsList[i] != null && trafficsList[i].TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.TrafficStart ) {
        trafficsList[i].TrafficFSMHelper.SetTransitionStateID( CharactorState.TrafficWaitZebra );
      }
    }

    for( int i = 0; i < animalsList.Count; i++ ) {
      // Any animal in RunZebra moves the crossing to AllWaiting.
      if( animalsList[i].AnimalFSMHelper.FsmSystem.CurrentStateID == CharactorState.RunZebra ) {
        zebraState = ZebraSate.AllWaiting;
      }
    }
  }

  void ResetZebraStatus() {
    foreach( var traffic in trafficsList ) {
      // Every registered vehicle not already driving is released to Drive.
      if( traffic != null && traffic.TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.Drive ) {
        traffic.TrafficFSMHelper.SetTransitionStateID( CharactorState.Drive );
      }
    }
    // In role-play mode, animals go to RPMIdle unless they are already in RPMIdle or
    // RoamingBetweenWander; otherwise they go back to Move.
    if( RolePlayScene.IsGameInRPM ) {
      foreach( var animal in animalsList ) {
        if( animal.AnimalFSMHelper.FsmSystem.CurrentStateID != CharactorState.RPMIdle
          && animal.AnimalFSMHelper.FsmSystem.CurrentStateID != CharactorState.RoamingBetweenWander ) {
          animal.AnimalFSMHelper.SetTransitionStateID( CharactorState.RPMIdle );
        }
      }
    } else {
      foreach( var animal in animalsList ) {
        if( animal.AnimalFSMHelper.FsmSystem.CurrentStateID != CharactorState.Move ) {
          animal.AnimalFSMHelper.SetTransitionStateID( CharactorState.Move );
        }
      }
    }
    trafficsList.Clear();
    animalsList.Clear();
    zebraState = ZebraSate.OnlyTafficsCross;
  }
}
