/*
 * While an animal is attached, hides the items in its hand and disables the animal's own attach
 * points. Both are restored when the animal leaves or when the point is destroyed.
 */
using UnityEngine;

public class InstrumentAttachPoint : AttachPoint
{
    City2Animal animal;

    public override bool TryAttach(IAttachable attachable, Vector3 position)
    {
        if (base.TryAttach(attachable, position))
        {
            var item = attachable as RPMItem;
            // The animal is kept so that leaving and destroying can restore it later.
            animal = item.GetComponent<City2Animal>();
            animal.HideItemsInHand();
            animal.ToggleEnableAttachPoint(false);
            return true;
        }
        return false;
    }

    public override bool TryLeave(IAttachable attachable)
    {
        if (base.TryLeave(attachable))
        {
            // Restores only when an animal was recorded; base success alone does not mean one was.
            if (animal != null)
            {
                animal.ShowItemsInHand();
                animal.ToggleEnableAttachPoint(true);
                animal = null;
            }
            return true;
        }
        return false;
    }

    protected override void OnDestroy()
    {
        if (animal != null)
        {
            animal.ShowItemsInHand();
            animal.ToggleEnableAttachPoint(true);
        }
        base.OnDestroy();
    }
}
