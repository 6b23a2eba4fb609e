/*
 * Keeps the Projector on this object hidden, and shows it only between the drag component's start
 * and stop events; Start wires both handlers.
 */
using UnityEngine;
using ZenvoRix;

public class AnimalMarker : MonoBehaviour 
{
    [SerializeField]
    private DPDragOnPlane drag;

    private Projector marker;

  

	private void Start () 
    {
        marker = GetComponent<Projector>();
        marker.enabled = false;

        drag.OnDragStart += HandleOnDragStart;
        drag.OnDragStop += HandleOnDragStop;
	}
	
	private void HandleOnDragStart(DPDrag drag)
    {
        marker.enabled = true;
    }

    private void HandleOnDragStop(DPDrag drag)
    {
        marker.enabled = false;
    }
}
