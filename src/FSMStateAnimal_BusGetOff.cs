/*
 * State 1025, which takes an animal off its bound bus. On entry it places the animal at the bus,
 * grows it with a tween, enables its invisible event and aims it at the bus's exit point. Each
 * frame it walks there; on arrival it sets the bus to Drive and the animal to CharactorState.Move.
 * With no exit point both switch at once, and if the bus has left TrafficIdle the animal moves on
 * without touching the bus. A missing or inactive bus sends the animal to 1010.
 */
using UnityEngine;

public class FSMStateAnimal_BusGetOff : FSMState
{
    private City2Animal animal;

    public FSMStateAnimal_BusGetOff(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1025;
    }

    public override void DoBeforeEntering()
    {
        if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            animal.transform.position = new Vector3(animal.BoundCharactor.transform.position.x, animal.BoundCharactor.transform.position.y, animal.BoundCharactor.transform.position.z);
            animal.TransformHelper.LargerAnimalByDoTween();

            animal.EnableAnimalInvisibleEvent();
            animal.TransformHelper.ExitTrans = (animal.BoundCharactor as City2Traffic_Bus).TriggerBus.BusExitPoint;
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
        // Trigger and collider were off while leaving the bus and are restored here; the ride ends
        // an outing, so the next visit or queue waits EnterBuildingGapTime.
        animal.EnableTrigger();
        animal.ToggleCollider(true);
        animal.AnimalFSMHelper.EnterBuildingLastTime = Time.realtimeSinceStartup;
    }

    public override void Reason(GameObject npc)
    {
    }

    public override void Execute(GameObject npc)
    {
        if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            if ((animal.BoundCharactor as City2Traffic_Bus).TriggerBus.BusExitPoint == null)
            {
                (animal.BoundCharactor as City2Traffic).TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
                animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
            }
            else
            {
                // The bus has already driven off, so the animal stops walking to the exit point
                // and moves on by itself.
                if ((animal.BoundCharactor as City2Traffic_Bus).TrafficFSMHelper.FsmSystem.CurrentStateID != CharactorState.TrafficIdle)
                {
                    animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
                }
                else
                {
                    if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.ExitTrans.position, Time.deltaTime))
                    {
                        (animal.BoundCharactor as City2Traffic).TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
                        animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
                    }
                }
            }
        }
        else
        {
            animal.AnimalFSMHelper.SetTransitionStateID(1010);
        }
    }
}
