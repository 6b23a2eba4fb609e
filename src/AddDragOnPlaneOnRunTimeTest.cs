/*
 * At start, adds plane dragging to this object and links it to the plane controller on the
 * assigned plane.
 */
using UnityEngine;
using ZenvoRix;

public class AddDragOnPlaneOnRunTimeTest : MonoBehaviour
{
    public GameObject plane;

    void Start()
    {
        DPDragOnPlane dpDrag = gameObject.AddComponent<DPDragOnPlane>();
        DPPlaneController planeController = plane.GetComponent<DPPlaneController>();

        dpDrag.planeController = planeController;
    }
}
