using UnityEngine;

public static class Vector3Helper
{
	/// <summary>
	/// Signed angle in degrees from one vector to the other, seen in the XY plane (z ignored),
	/// clockwise positive.
	/// </summary>
	public static float GetAngleInXYPlane(Vector3 from, Vector3 to)
	{
		return -Vector2.SignedAngle(new Vector2(from.x, from.y), new Vector2(to.x, to.y));
	}
}
