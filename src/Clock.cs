/*
 * Accepts touches through its base class, but does nothing of its own when touched.
 */
using UnityEngine;

public class Clock : RPMTouchInteract
{
    protected override void DoTouchInteract()
    {
    }
}
