using UnityEngine;

/// <summary>
/// Holds the upper and lower clipping references of the camera on the same object: the heights
/// between which the town is drawn when the camera looks into a building.
/// </summary>
public class CameraClippingPlanesHelper : MonoBehaviour
{
	private Vector3 upperClippingReference;

	private Vector3 lowerClippingReference;

	/// <summary>
	/// Sets new references and gives back the ones set before.
	/// </summary>
	public void UpdateClippingPlanes(Vector3 upperReference, Vector3 lowerReference, float time, out Vector3 oldUpperReference, out Vector3 oldLowerReference)
	{
		oldUpperReference = this.upperClippingReference;
		oldLowerReference = this.lowerClippingReference;

		UpdateClippingPlanes(upperReference, lowerReference, time);
	}

	public void UpdateClippingPlanes(Vector3 upperReference, Vector3 lowerReference, float time)
	{
		// TODO: Role play: entering and leaving buildings, items and slots, the props inside
		// (ease the references over time and hand them to the renderers' clipping).
		this.upperClippingReference = upperReference;
		this.lowerClippingReference = lowerReference;
	}
}
