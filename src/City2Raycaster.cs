/*
 * Casts rays up to 500 units long, against the trigger layer unless another mask is given.
 */
using UnityEngine;

public class City2Raycaster
{
	public static bool Raycast(Vector3 position, out RaycastHit hit, int layerMask = -1)
	{
		// The ray starts at the point and continues along the camera-to-point direction, away from
		// the camera.
		return Raycast(position, position - Camera.main.transform.position, out hit, layerMask);
	}

	public static bool Raycast(Vector3 position, Vector3 direction, out RaycastHit hit, int layerMask = -1)
	{
		Ray ray = new Ray(position, direction);
		hit = new RaycastHit();

		// -1 means no mask was given and selects City2Layer.Trigger.
		if (layerMask == -1)
		{
			layerMask = City2Layer.Trigger;
		}

		return Physics.Raycast(ray, out hit, 500f, layerMask);
	}
}
