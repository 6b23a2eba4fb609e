/*
 * On touch, plays the base animations and disables the elevator's attach points. After checkDelay
 * it plays the elevator sound and removes any attached animals. After openDelay it re-enables the
 * points, spawns a random animal into each and plays the touch sound. touchDelay covers this whole
 * cycle, so the next touch waits for it.
 */
using UnityEngine;

public class Elevator : RPMTouchPlayAdditionalAnimation
{
    [SerializeField]
    AttachPoint[] elevatorAttachPoints;
    [SerializeField]
    float checkDelay = 1.0f;
    [SerializeField]
    float openDelay = 3.0f;
    [SerializeField]
    string elevatorSound = "Elevator";

    protected override void DoInitialize()
    {
        base.DoInitialize();
        // Example: clips of 1 s and 2 s with the default delays of 3 and 1 give a touchDelay of 7
        // seconds.
        touchDelay = additionalAnimation.length+touchAnimation.length + openDelay + checkDelay;
    }

    protected override void DoTouchInteract()
    {
        base.DoTouchInteract();
        ToggleAttachPoints(false);
        Invoke("CheckAnimalsInside", checkDelay);
    }

    private void CheckAnimalsInside()
    {
        RolePlaySoundHelper.PlaySound(elevatorSound);
        RemoveAnimals();
        Invoke("SpawnAnimals", openDelay);
    }

    private void RemoveAnimals()
    {
        if (elevatorAttachPoints.Length > 0)
        {
            foreach (var point in elevatorAttachPoints)
            {
                if(point.AttachedObject!=null){
                    var animal = point.AttachParent.GetComponentInChildren<City2Animal>();
                    // The animal is moved far below the scene, then detached from the point,
                    // unparented and set to walking.
                    animal.transform.position = new Vector3(0,-1000,0);
                    point.TryLeave(point.AttachedObject);
                    animal.transform.parent = null;
                    animal.AnimalFSMHelper.SetTransitionStateID(StateID.Walking);

                    point.ToggleEnable(false);
                }
            }
        }
    }

    void SpawnAnimals()
    {
        // The doors open: the points disabled at touch take animals again.
        ToggleAttachPoints(true);
        if (elevatorAttachPoints.Length > 0)
        {
            for (int i = 0; i < elevatorAttachPoints.Length; i++)
            {
                // A spawn can leave a point empty, so only filled points have their animal turned
                // to look at the camera.
                City2CharacterManager.Instance.AnimalManagerHelper.SpawnRandomRPMAnimalInAttachPoint(elevatorAttachPoints[i]);
                if(elevatorAttachPoints[i].AttachedObject!=null){
                    RPMAnimal animal = elevatorAttachPoints[i].AttachedObject as RPMAnimal;
                    animal.ToggleLookAtCamera(true);
                }
            }
        }

        RolePlaySoundHelper.PlaySound(touchSound);

    }

    void ToggleAttachPoints(bool toggle)
    {
        if (elevatorAttachPoints.Length > 0)
        {
            for (int i = 0; i < elevatorAttachPoints.Length; i++)
            {
                elevatorAttachPoints[i].ToggleEnable(toggle);
            }
        }
    }
}
