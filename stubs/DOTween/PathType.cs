// Stand-in for the DOTween library (DG.Tweening): PathType, straight or curved paths through the waypoints.
namespace DG.Tweening
{
	public enum PathType
	{
		Linear,
		CatmullRom
	}
}
