using System.Collections;
using UnityEngine;

/// <summary>
/// The town's camera: moves, takes a given pose over time, and measures how far it looks to the
/// ground.
/// </summary>
public class City2CameraController : MonoBehaviour
{
	// Raised with the distance to the ground when the zoom changes. Other objects invoke it too.
	public System.Action<float> OnCameraZoom;

	private Camera cameraComponent;

	private Coroutine settingsCoroutine;

	private Camera CameraComponent {
		get {
			if (this.cameraComponent == null) {
				this.cameraComponent = GetComponent<Camera>();
			}

			return this.cameraComponent;
		}
	}

	/// <summary>
	/// Moves the camera to settings over time seconds and returns the pose it had before. Both
	/// callers pass false as the last argument; nothing here depends on it.
	/// </summary>
	public CameraSettings ApplyCameraSettings(CameraSettings settings, float time, bool flag)
	{
		CameraSettings previous = new CameraSettings();
		previous.position = transform.position;
		previous.rotation = transform.eulerAngles;
		previous.fieldOfView = this.CameraComponent != null ? this.CameraComponent.fieldOfView : settings.fieldOfView;

		if (this.settingsCoroutine != null) {
			StopCoroutine(this.settingsCoroutine);
			this.settingsCoroutine = null;
		}

		if (time <= 0.0f) {
			SetPose(previous, settings, 1.0f);
		} else {
			this.settingsCoroutine = StartCoroutine(MoveToSettings(previous, settings, time));
		}

		return previous;
	}

	private IEnumerator MoveToSettings(CameraSettings from, CameraSettings to, float time)
	{
		float elapsed = 0.0f;

		while (elapsed < time) {
			elapsed += Time.deltaTime;

			SetPose(from, to, Mathf.Min(elapsed / time, 1.0f));

			yield return null;
		}

		this.settingsCoroutine = null;
	}

	private void SetPose(CameraSettings from, CameraSettings to, float t)
	{
		transform.position = Vector3.Lerp(from.position, to.position, t);
		transform.rotation = Quaternion.Slerp(Quaternion.Euler(from.rotation), Quaternion.Euler(to.rotation), t);

		if (this.CameraComponent != null) {
			this.CameraComponent.fieldOfView = Mathf.Lerp(from.fieldOfView, to.fieldOfView, t);
		}
	}

	public void MoveCamera(Vector3 offset)
	{
		// TODO: The town's UI and camera: element palette, buttons, day and night, Home, the camera
		// (keep the camera inside the town).
		transform.position += offset;
	}

	/// <summary>
	/// Distance along the view direction to the town's tiles or map, or else to the plane y = 0;
	/// the camera's height when it looks at neither.
	/// </summary>
	public float GetDistanceFromCameraToGround()
	{
		Ray ray = new Ray(transform.position, transform.forward);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, Mathf.Infinity, City2Layer.Tile | City2Layer.Map)) {
			return Vector3.Distance(transform.position, hit.point);
		}

		float distance;

		if (new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance)) {
			return distance;
		}

		return transform.position.y;
	}
}
