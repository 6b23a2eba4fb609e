/*
 * Adds collider dragging with default settings to this object at start, then registers
 * colliderToDrag as a drag surface.
 */
using UnityEngine;
using ZenvoRix;

public class AddDragOnCollidersOnRunTimeTest : MonoBehaviour
{
    public Collider colliderToDrag;

    void Start()
    {
        DPDragOnColliders dpDrag = gameObject.AddComponent<DPDragOnColliders>();
        dpDrag.SetupDragOnColliders();
        dpDrag.GetComponent<DPColliderSurfaceController>().RegisterCollider(colliderToDrag);
    }
}
