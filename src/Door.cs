/*
 * Opens every listed door transform on toggle-on and closes them on toggle-off, then re-enables
 * interaction at once without waiting for the tweens. Initialization is overridden to do nothing.
 */
using UnityEngine;

public class Door : RPMToggleTouchInteract
{
    [SerializeField]
    DoorTransform[] doors;
    
    protected override void  DoInitialize()
    {}
    
    protected override void  DoToggleOnInteract()
    {
        foreach (var door in doors)
        {
            door.Open ();
        }
        EnableInteract ();
        Debug.Log ("dev-------------09");
    
    }
    
    protected override void  DoToggleOffInteract()
    {
        foreach (var door in doors)
        {
            door.Close ();
        }
        EnableInteract ();
        Debug.Log ("dev-------------08");
    
    }
    
}
