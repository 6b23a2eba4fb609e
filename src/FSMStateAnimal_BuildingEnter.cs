/*
 * State 1017, which walks an animal to its bound building's entrance point. On entry it records
 * the animal in the building, stops its speech bubble and hides held items. Each frame it moves
 * toward TransformHelper.EnterTrans and, on arrival, picks the next state. An interactive building
 * with no bound charactor starts its interaction in state 1020, and the interaction's callback
 * later requests 1019. A harbour leads to boating in 1029, and any other building to waiting in
 * 1018. A missing building or entrance point sends the animal to 1010.
 */
using UnityEngine;
using DG.Tweening;

public class FSMStateAnimal_BuildingEnter : FSMState
{
    private City2Animal animal;

    public FSMStateAnimal_BuildingEnter(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1017;
    }

    public override void DoBeforeEntering()
    {
        if (animal.BoundBuilding != null)
        {
            animal.BoundBuilding.TryRecordAnimalInBuilding(animal);
            animal.AnimationPlayer.Play(AnimalAnimationEnum.Walk01);
        }

        animal.AnimalSpeechBubble.StopSpeechBubble();
        animal.HideItemsInHand();
    }

    /// <summary>
    /// Clears the entrance point and kills tweens on the transform. Unless the animal is being
    /// dragged, it restores full scale and stops camera-distance scaling, which BuildingExit turns
    /// back on.
    /// </summary>
    public override void DoBeforeLeaving()
    {
        animal.TransformHelper.EnterTrans = null;
        animal.transform.DOKill(false);

        if (!animal.IsBeingDragged)
        {
            animal.IgnoreCameraDistanceScaling = true;
            animal.transform.localScale = Vector3.one;
        }
    }

    public override void Reason(GameObject npc)
    {
        if (animal.BoundBuilding == null)
        {
            animal.AnimalFSMHelper.SetTransitionStateID(1010);
        }
    }

    public override void Execute(GameObject npc)
    {
        if (animal.TransformHelper.EnterTrans == null)
        {
            animal.AnimalFSMHelper.SetTransitionStateID(1010);
        }
        else
        {
            if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.EnterTrans.position, Time.deltaTime))
            {
                // 1020 is requested before StartInteract, so the callback's request for 1019 comes
                // after it.
                if (animal.BoundBuilding.buildingInteractHelper != null && animal.BoundCharactor == null)
                {
                    animal.AnimalFSMHelper.SetTransitionStateID(1020);
                    animal.BoundBuilding.buildingInteractHelper.StartInteract(animal, () =>
                    {
                        animal.AnimalFSMHelper.SetTransitionStateID(1019);
                    });
                }
                else if (animal.BoundBuilding.Type == BuildingType.Harbour)
                {
                    animal.AnimalFSMHelper.SetTransitionStateID(1029);
                }
                else
                {
                    // Takes the entrance rotation before idling inside.
                    animal.transform.eulerAngles = animal.TransformHelper.EnterTrans.rotation.eulerAngles;
                    animal.AnimalFSMHelper.SetTransitionStateID(1018);
                }
            }
        }

    }
}
