// Stand-in for the DOTween library (DG.Tweening): TweenCallback, the delegate of the tween callbacks.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}
