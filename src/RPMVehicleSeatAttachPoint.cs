/*
 * Seat point that, after any successful attach, finds the City2Animal on the seated item, hides
 * its hand and head items and stops it looking at the camera; leaving restores all three.
 */
using UnityEngine;

public class RPMVehicleSeatAttachPoint : AttachPoint
{
    protected City2Animal animal;

    public City2Animal AnimalOnSeat
    {
        get
        {
            return animal;
        }
    }

    public override void TryAttachImmediatly(RPMItem item, bool sendAttachEvent = true)
    {
        base.TryAttachImmediatly(item, sendAttachEvent);
        ConfigureAnimalOnAttachPoint();
    }

    public override bool TryAttach(IAttachable attachable, Vector3 position)
    {
        if (base.TryAttach(attachable, position))
        {
            ConfigureAnimalOnAttachPoint();
            return true;
        }

        return false;
    }

    public override bool TryLeave(IAttachable attachable)
    {
        // Because animal is tested first, the base leave runs only when a seated animal was
        // recorded; otherwise false is returned and nothing is detached.
        if (animal != null && base.TryLeave(attachable))
        {
            animal.ShowItemsInHand();
            animal.ShowItemOnHead();
            animal.RpmAnimal.ToggleLookAtCamera(true);

            animal = null;
            return true;
        }

        return false;
    }

    private void ConfigureAnimalOnAttachPoint()
    {
        if (AttachedObject != null)
        {
            RPMItem item = AttachedObject as RPMItem;
            animal = item.GetComponent<City2Animal>();
            animal.HideItemsInHand();
            animal.HideItemOnHead();
            animal.RpmAnimal.ToggleLookAtCamera(false);
        }
    }
}
