// Stand-in for the DOTween library (DG.Tweening): Ease, the easing curves the game uses (Robert Penner's equations, as DOTween has them).
namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutSine,
		OutQuad,
		InOutQuad,
		InCubic,
		OutQuart,
		OutElastic,
		InBack,
		OutBack,
		OutBounce
	}
}
