// Stand-in for the DOTween library (DG.Tweening): PathMode, how a path tween with SetLookAt turns its target.
namespace DG.Tweening
{
	public enum PathMode
	{
		/// <summary>No turning.</summary>
		Ignore,
		Full3D,
		/// <summary>Turns around the Z axis only, towards the point ahead in the XY plane.</summary>
		TopDown2D,
		/// <summary>As TopDown2D, flipped around Y when going left.</summary>
		Sidescroller2D
	}
}
