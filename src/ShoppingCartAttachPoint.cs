/*
 * Attach point that disables physics on the first RPMAnimal under its attach parent after a
 * successful attach; leaving simply returns the base result.
 */
using UnityEngine;

public class ShoppingCartAttachPoint : AttachPoint
{
    public override bool TryAttach(IAttachable attachable, Vector3 position)
    {
        if (base.TryAttach(attachable, position))
        {

            // The search runs under AttachParent rather than on the attachable, so it finds
            // whichever RPMAnimal comes first there.
            var animal = AttachParent.GetComponentInChildren<RPMAnimal>();
            if (animal != null)
            {
                AttachParent.GetComponentInChildren<RPMAnimal>().DisablePhysics(true);

            }

            return true;
        }
        return false;
    }

    public override bool TryLeave(IAttachable attachable)
    {

        // Passes the base leave result through unchanged.
        if (base.TryLeave(attachable))
        {
            return true;
        }
        return false;
    }
}
