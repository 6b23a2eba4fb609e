// Stand-in for the DOTween library (DG.Tweening): LoopType, how a looping tween starts each new loop.
namespace DG.Tweening
{
	public enum LoopType
	{
		/// <summary>Each loop starts again from the start value.</summary>
		Restart,
		/// <summary>Every other loop plays backwards.</summary>
		Yoyo
	}
}
