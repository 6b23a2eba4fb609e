/*
 * Accepts only Lightbulb items and keeps a requested light state. The state is applied to a bulb
 * when set and when a bulb finishes attaching, and a bulb that leaves is switched off.
 */
using UnityEngine;

public class LightbulbSlot : AttachPoint
{
    /// <summary>
    /// Kept even while the slot is empty, so a bulb attached later picks it up in AttachItemFinish.
    /// </summary>
    private bool lightOn;

    public void ToggleLight(bool on)
    {
        lightOn = on;

        var lightbulb = attachedObject as Lightbulb;
        if (lightbulb != null)
        {
            lightbulb.ToggleLight(on);
        }
    }

    public override bool TryAttach(IAttachable attachable, Vector3 position)
    {
        // The type test comes first, so non-bulbs never reach the base attach.
        return attachable is Lightbulb && base.TryAttach(attachable, position);
    }

    protected override void AttachItemFinish()
    {
        base.AttachItemFinish();
        RolePlaySoundHelper.PlaySound("ScrewBulb");

        var lightbulb = attachedObject as Lightbulb;
        if (lightbulb != null)
        {
            lightbulb.ToggleLight(lightOn);
        }
    }

    public override bool TryLeave(IAttachable attachable)
    {
        bool hasLeft = false;
        Lightbulb lightbulb = attachable as Lightbulb;

        // The bulb is switched off only if the base actually let it leave.
        hasLeft = base.TryLeave(attachable);

        if (lightbulb != null && hasLeft)
        {
            lightbulb.ToggleLight(false);
        }

        return hasLeft;
    }
}
