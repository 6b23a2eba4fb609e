// Stand-in for the DOTween library (DG.Tweening): the chained settings of tweens and sequences.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.easeType = ease;
			t.easeOvershootOrAmplitude = EaseManager.DefaultOvershootOrAmplitude;
			t.easePeriod = 0f;
			return t;
		}

		/// <summary>For OutElastic: the amplitude and the period (0: 0.3 of the duration).</summary>
		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			t.easeType = ease;
			t.easeOvershootOrAmplitude = amplitude;
			t.easePeriod = period;
			return t;
		}

		/// <summary>-1 loops for ever; no effect once the tween has started.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (!t.startupDone)
			{
				t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			}
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (!t.startupDone)
			{
				t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>A wait before the first loop; the tween counts as playing during it.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (!t.startupDone)
			{
				t.delay = delay;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>For path tweens: the target turns towards the point lookAhead (a fraction of the path) further on.</summary>
		public static Tweener SetLookAt(this Tweener t, float lookAhead)
		{
			t.engineLookAhead = lookAhead < 0.0001f ? 0.0001f : lookAhead;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.AppendTween(t);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.AppendCallback(callback);
			return s;
		}
	}
}
