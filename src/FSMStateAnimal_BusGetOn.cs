/*
 * State 1024, which puts an animal onto its bound bus. On entry it starts shrinking the animal
 * with a tween and aims it at the bus's wait point. Each frame it walks there; on arrival it
 * releases the bus into Drive and requests riding state 1026. The shrink tween's callback also
 * requests 1026, so whichever comes first, arrival or the end of the tween, moves the animal on.
 * With no wait point the animal goes to Move, and a missing or inactive bus sends it to 1010.
 */
using UnityEngine;

public class FSMStateAnimal_BusGetOn : FSMState
{
    private City2Animal animal;

    public FSMStateAnimal_BusGetOn(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1024;
    }

    public override void DoBeforeEntering()
    {
        if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            animal.TransformHelper.SmallerAnimalByDoTween(DoSpecialLogicAterGetOn);
            animal.TransformHelper.EnterTrans = (animal.BoundCharactor as City2Traffic_Bus).TriggerBus.BusWaitPoint;
        }
        else
        {
            // Dropping the binding makes the first Execute send the animal to state 1010.
            animal.BoundCharactor = null;
        }

        animal.DisableTrigger();
        animal.ToggleCollider(false);
        animal.AnimationPlayer.Play(AnimalAnimationEnum.Walk01);
    }

    public override void DoBeforeLeaving()
    {
    }

    public override void Reason(GameObject npc)
    {
    }

    public override void Execute(GameObject npc)
    {
        if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            if ((animal.BoundCharactor as City2Traffic_Bus).TriggerBus.BusWaitPoint == null)
            {
                animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
            }
            else
            {
                if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.EnterTrans.position, Time.deltaTime))
                {
                    (animal.BoundCharactor as City2Traffic_Bus).TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
                    animal.AnimalFSMHelper.SetTransitionStateID(1026);
                }
            }
        }
        else
        {
            animal.AnimalFSMHelper.SetTransitionStateID(1010);
        }
    }

    void DoSpecialLogicAterGetOn()
    {
        // Runs when the shrink tween completes; BusGetOff enables the invisible event again on the
        // way out.
        animal.DisableAnimalInvisibleEvent();

        // Shrunk before reaching the wait point: the bus is released as on arrival.
        if (animal.AnimalFSMHelper.FsmSystem.CurrentStateID == 1024 && animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            (animal.BoundCharactor as City2Traffic).TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
        }

        // 1026 is requested whatever the current state is; only the bus release above depends on
        // still being in 1024.
        animal.AnimalFSMHelper.SetTransitionStateID(1026);
    }
}
