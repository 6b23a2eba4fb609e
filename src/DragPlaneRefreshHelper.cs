/*
 * 0.1 seconds after Start, calls RefreshDragPlane on this object's DPDragOnPlane, if it has one.
 */
using UnityEngine;
using ZenvoRix;

public class DragPlaneRefreshHelper : MonoBehaviour
{
    void Start()
    {
        Invoke("Refresh", 0.1f);
    }

    void Refresh()
    {
        DPDragOnPlane dragOnPlane = GetComponent<DPDragOnPlane>();
        if (dragOnPlane != null)
        {
            dragOnPlane.RefreshDragPlane();
        }
    }
}
