// Stand-in for the DOTween library (DG.Tweening): the controls and queries of a tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			t.Kill(complete);
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t.active)
			{
				t.isPlaying = true;
			}
			return t;
		}

		/// <summary>True from its creation (during the delay too) until it completes or is killed, unless paused.</summary>
		public static bool IsPlaying(this Tween t)
		{
			return t.active && t.isPlaying && !t.isComplete;
		}

		/// <summary>True once it has completed, also after the kill that follows completion (DOTween itself answers false for a killed tween).</summary>
		public static bool IsComplete(this Tween t)
		{
			return t.isComplete;
		}
	}
}
