/*
 * At start, adds and sets up a plane controller on this object, then hands it to dragObject's
 * plane drag component.
 */
using UnityEngine;
using ZenvoRix;

public class AddPlaneControllerOnRunTimeTest : MonoBehaviour
{
    public GameObject dragObject;

    void Start()
    {
        DPPlaneController dpPlaneController = gameObject.AddComponent<DPPlaneController>();
        dpPlaneController.SetupDPPlaneController();
        dragObject.GetComponent<DPDragOnPlane>().planeController = dpPlaneController;
    }
}
