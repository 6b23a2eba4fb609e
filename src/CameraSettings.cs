using UnityEngine;

/// <summary>
/// A camera pose: world position, rotation as Euler angles, and field of view.
/// </summary>
[System.Serializable]
public class CameraSettings
{
	public Vector3 position;
	public Vector3 rotation;
	public float fieldOfView = 60f;
}
