using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the upper and lower clipping references of the camera on the same object: the points
/// between which the town is drawn when the camera looks into a building. New references are
/// eased in over the given time.
/// </summary>
public class CameraClippingPlanesHelper : MonoBehaviour
{
	private Vector3 upperClippingReference;

	private Vector3 lowerClippingReference;

	private Coroutine moveCoroutine;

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
		if (this.moveCoroutine != null) {
			StopCoroutine(this.moveCoroutine);
			this.moveCoroutine = null;
		}

		if (time <= 0.0f) {
			this.upperClippingReference = upperReference;
			this.lowerClippingReference = lowerReference;
		} else {
			this.moveCoroutine = StartCoroutine(MoveReferences(upperReference, lowerReference, time));
		}
	}

	private IEnumerator MoveReferences(Vector3 upperReference, Vector3 lowerReference, float time)
	{
		Vector3 upperFrom = this.upperClippingReference;
		Vector3 lowerFrom = this.lowerClippingReference;
		float elapsed = 0.0f;

		while (elapsed < time) {
			elapsed += Time.deltaTime;

			float t = Mathf.Min(elapsed / time, 1.0f);
			this.upperClippingReference = Vector3.Lerp(upperFrom, upperReference, t);
			this.lowerClippingReference = Vector3.Lerp(lowerFrom, lowerReference, t);

			yield return null;
		}

		this.moveCoroutine = null;
	}
}
