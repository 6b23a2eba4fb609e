using System.Collections;
using UnityEngine;
using ZenvoRix;

/// <summary>
/// The town's camera: one finger that did not start on the UI or on an animal pans it, a pinch
/// zooms it between zoomMin and zoomMax from the ground, the rotate buttons and two fingers
/// turning (RotateGesture's yaw) turn it about the point it looks at, and that point stays on
/// the town's grid. It also takes a given pose over time, measures how far it looks to the
/// ground, and gives and takes its saved pose.
/// </summary>
public class City2CameraController : MonoBehaviour
{
	// Raised with the distance to the ground when the zoom changes. Other objects invoke it too.
	public System.Action<float> OnCameraZoom;

	[SerializeField]
	private float zoomMin = 60.0f;

	[SerializeField]
	private float zoomMax = 200.0f;

	// World units of zoom per pixel of pinch.
	[SerializeField]
	private float zoomSpeed = 0.1f;

	// Degrees per second while a rotate button is held.
	[SerializeField]
	private float rotateSpeed = 90.0f;

	private Camera cameraComponent;

	private Coroutine settingsCoroutine;

	private DPTouchEventSender touchEventSender;

	private DPGestureReceiver gestureReceiver;

	private RotateGesture rotateGesture;

	private int? panFingerId;

	private Camera CameraComponent {
		get {
			if (this.cameraComponent == null) {
				this.cameraComponent = GetComponent<Camera>();
			}

			return this.cameraComponent;
		}
	}

	// Gestures wait while the camera takes a pose or looks into a building.
	private bool IsBusy {
		get {
			return this.settingsCoroutine != null || RolePlayScene.IsGameInRPM;
		}
	}

	private void OnEnable()
	{
		this.touchEventSender = DPTouchEventSender.Instance;
		this.touchEventSender.OnTouchDown += HandleOnTouchDown;
		this.touchEventSender.OnTouching += HandleOnTouching;
		this.touchEventSender.OnTouchUp += HandleOnTouchUp;

		// Fed the touches here rather than through its Init, so that OnDisable can stop them.
		this.rotateGesture = new RotateGesture();
		this.rotateGesture.OnYRotate += HandleOnYRotate;
		this.touchEventSender.OnTouchDown += this.rotateGesture.OnTouchDown;
		this.touchEventSender.OnTouching += this.rotateGesture.OnTouching;
		this.touchEventSender.OnTouchUp += this.rotateGesture.OnTouchUp;

		this.gestureReceiver = DPGestureReceiver.Instance;
		if (this.gestureReceiver != null) {
			this.gestureReceiver.OnPinch += HandleOnPinch;
		}
	}

	private void OnDisable()
	{
		this.touchEventSender.OnTouchDown -= HandleOnTouchDown;
		this.touchEventSender.OnTouching -= HandleOnTouching;
		this.touchEventSender.OnTouchUp -= HandleOnTouchUp;
		this.touchEventSender.OnTouchDown -= this.rotateGesture.OnTouchDown;
		this.touchEventSender.OnTouching -= this.rotateGesture.OnTouching;
		this.touchEventSender.OnTouchUp -= this.rotateGesture.OnTouchUp;

		if (this.gestureReceiver != null) {
			this.gestureReceiver.OnPinch -= HandleOnPinch;
		}

		this.panFingerId = null;
	}

	private void HandleOnTouchDown(DPTouch touch)
	{
		if (this.panFingerId.HasValue) {
			return;
		}

		if (City2UI.Instance != null && City2UI.Instance.IsOnUI(touch.touchPosition)) {
			return;
		}

		RaycastHit hit;

		if (Physics.Raycast(this.CameraComponent.ScreenPointToRay(touch.touchPosition), out hit, Mathf.Infinity, City2Layer.Character)) {
			return;
		}

		this.panFingerId = touch.fingerId;
	}

	private void HandleOnTouchUp(DPTouch touch)
	{
		if (this.panFingerId == touch.fingerId) {
			this.panFingerId = null;
		}
	}

	/// <summary>
	/// Moves the camera so that the ground point under the finger stays under it.
	/// </summary>
	private void HandleOnTouching(DPTouch touch)
	{
		if (this.panFingerId != touch.fingerId || DPInput.TouchCount != 1 || this.IsBusy) {
			return;
		}

		Plane ground = new Plane(Vector3.up, GetLookPoint());
		Ray from = this.CameraComponent.ScreenPointToRay(touch.touchPosition - touch.deltaPosition);
		Ray to = this.CameraComponent.ScreenPointToRay(touch.touchPosition);
		float fromDistance;
		float toDistance;

		if (ground.Raycast(from, out fromDistance) && ground.Raycast(to, out toDistance)) {
			MoveCamera(from.GetPoint(fromDistance) - to.GetPoint(toDistance));
		}
	}

	/// <summary>
	/// Fingers moving together (a positive delta) take the camera away from the ground.
	/// </summary>
	private void HandleOnPinch(float pinchDistanceDelta)
	{
		if (this.IsBusy) {
			return;
		}

		float distance = GetDistanceFromCameraToGround();
		Vector3 lookPoint = transform.position + transform.forward * distance;
		float newDistance = Mathf.Clamp(distance + pinchDistanceDelta * this.zoomSpeed, this.zoomMin, this.zoomMax);

		transform.position = lookPoint - transform.forward * newDistance;

		if (this.OnCameraZoom != null) {
			this.OnCameraZoom(newDistance);
		}
	}

	/// <summary>
	/// Turns the view about the point it looks at, one frame of a held rotate button; direction 1
	/// turns it one way, -1 the other.
	/// </summary>
	public void RotateCamera(float direction)
	{
		if (this.IsBusy) {
			return;
		}

		transform.RotateAround(GetLookPoint(), Vector3.up, direction * this.rotateSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Turns the view about the point it looks at by the degrees two fingers turned, as the rotate
	/// buttons do.
	/// </summary>
	private void HandleOnYRotate(float deltaYawRotation, Vector2 otherFingerPositionScreenSpace)
	{
		if (this.IsBusy) {
			return;
		}

		transform.RotateAround(GetLookPoint(), Vector3.up, deltaYawRotation);
	}

	private Vector3 GetLookPoint()
	{
		return transform.position + transform.forward * GetDistanceFromCameraToGround();
	}

	public CameraData GetCameraData()
	{
		CameraData data = new CameraData();
		data.cameraPosition = transform.position;
		data.cameraRotation = transform.eulerAngles;
		data.cameraZoom = GetDistanceFromCameraToGround();
		return data;
	}

	/// <summary>
	/// Takes a saved pose; a town never saved (position zero) keeps the scene's pose.
	/// </summary>
	public void SetCameraData(CameraData data)
	{
		if (data == null || data.cameraPosition == Vector3.zero) {
			return;
		}

		transform.position = data.cameraPosition;
		transform.eulerAngles = data.cameraRotation;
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

	/// <summary>
	/// Moves the camera by offset, along each horizontal axis only as far as its look point stays
	/// on the town's grid.
	/// </summary>
	public void MoveCamera(Vector3 offset)
	{
		transform.position += new Vector3(0.0f, offset.y, 0.0f);

		MoveCameraInTown(new Vector3(offset.x, 0.0f, 0.0f));
		MoveCameraInTown(new Vector3(0.0f, 0.0f, offset.z));
	}

	private void MoveCameraInTown(Vector3 offset)
	{
		transform.position += offset;

		City2Tile tile;

		if (!City2GridManager.TryGetTileByPosition(GetLookPoint(), out tile)) {
			transform.position -= offset;
		}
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
