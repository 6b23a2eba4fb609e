/*
 * State 1018, in which the animal stands idle in its building until maxWaitTime seconds pass, then
 * goes to exit state 1019. The elapsed timer resets on each entry, but maxWaitTime persists until
 * SetMaxTimeForBuildingWaitting changes it. A negative value makes the wait endless.
 */
using UnityEngine;

public class FSMStateAnimal_BuildingWait : FSMState
{
    private City2Animal animal;

    private float maxWaitTime;
    private float elapseTime;

    public FSMStateAnimal_BuildingWait(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1018;
    }

    public override void DoBeforeEntering()
    {
        elapseTime = 0f;
        animal.AnimationPlayer.Play(AnimalAnimationEnum.StandIdle);
    }

    public override void DoBeforeLeaving()
    {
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
        // With the default of 0, the first frame with a positive deltaTime already exceeds the
        // limit.
        if (maxWaitTime >= 0)
        {
            elapseTime += Time.deltaTime;

            if (elapseTime > maxWaitTime)
            {
                animal.AnimalFSMHelper.SetTransitionStateID(1019);
            }
        }
    }

    public void SetMaxTimeForBuildingWaitting(float time)
    {
        this.maxWaitTime = time;
    }
}
