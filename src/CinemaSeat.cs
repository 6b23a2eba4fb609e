/*
 * Seat attach point that records the animal sitting in it and raises OnCinemaSeatUpdate when an
 * animal sits, leaves or changes its attached items. While an animal is seated, the seat is
 * subscribed to that animal's item update event, and it unsubscribes on leave or destroy.
 */
using UnityEngine;

public class CinemaSeat : AttachPoint
{
    public System.Action OnCinemaSeatUpdate;
    public City2Animal animalInSeat{get; private set;}

    public override bool TryAttach (IAttachable attachable, Vector3 position){
        bool attached = false;
        if (base.TryAttach (attachable, position)) {
            attached = true;
            // The seated item's City2Animal is kept so Cinema3DScreen can check its glasses, and
            // the animal's item changes are forwarded as seat updates.
            animalInSeat = (attachable as RPMItem).GetComponent<City2Animal>();
            animalInSeat.OnAttachedItemUpdate += SendOnCinemaSeatUpdateEvent;
            SendOnCinemaSeatUpdateEvent();
        }
        return attached;
    }

    /// <summary>
    /// Drops the subscription so a seated animal no longer calls into a destroyed seat.
    /// </summary>
    protected override void OnDestroy (){
        base.OnDestroy ();

        if (animalInSeat != null) {
            animalInSeat.OnAttachedItemUpdate -= SendOnCinemaSeatUpdateEvent;
        }

    }

    public override bool TryLeave (IAttachable attachable){
        bool canLeave = false;
        if (base.TryLeave (attachable)) {
            canLeave = true;
            // The base also says yes for a seat that was already empty.
            if (animalInSeat != null) {
                animalInSeat.OnAttachedItemUpdate -= SendOnCinemaSeatUpdateEvent;
                animalInSeat = null;
                SendOnCinemaSeatUpdateEvent();
            }
        }
        return canLeave;
    }

    /// <summary>
    /// The check avoids calling the event when no listener is subscribed.
    /// </summary>
    void SendOnCinemaSeatUpdateEvent() {
        if (OnCinemaSeatUpdate != null) {
            OnCinemaSeatUpdate ();
        }
    }

}
