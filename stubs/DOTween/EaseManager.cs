// Stand-in for the DOTween library (DG.Tweening): the easing equations, as DOTween's EaseManager evaluates them.
using System;

namespace DG.Tweening
{
	internal static class EaseManager
	{
		internal const float DefaultOvershootOrAmplitude = 1.70158f;
		const float PiOver2 = (float)(Math.PI / 2);
		const float TwoPi = (float)(Math.PI * 2);

		/// <summary>The eased fraction at time (0..duration); 1 for a tween of no duration, as in DOTween.</summary>
		internal static float Evaluate(Ease ease, float time, float duration, float overshootOrAmplitude, float period)
		{
			if (duration <= 0f)
			{
				return 1f;
			}
			switch (ease)
			{
				case Ease.OutSine:
					return MathF.Sin(time / duration * PiOver2);
				case Ease.OutQuad:
					time /= duration;
					return -time * (time - 2f);
				case Ease.InOutQuad:
					time /= duration * 0.5f;
					if (time < 1f)
					{
						return 0.5f * time * time;
					}
					time -= 1f;
					return -0.5f * (time * (time - 2f) - 1f);
				case Ease.InCubic:
					time /= duration;
					return time * time * time;
				case Ease.OutQuart:
					time = time / duration - 1f;
					return -(time * time * time * time - 1f);
				case Ease.OutElastic:
					return OutElastic(time, duration, overshootOrAmplitude, period);
				case Ease.InBack:
					time /= duration;
					return time * time * ((overshootOrAmplitude + 1f) * time - overshootOrAmplitude);
				case Ease.OutBack:
					time = time / duration - 1f;
					return time * time * ((overshootOrAmplitude + 1f) * time + overshootOrAmplitude) + 1f;
				case Ease.OutBounce:
					return OutBounce(time / duration);
				// Eases not listed here run linear in this stub, unlike DOTween, which gives each,
				// such as InSine or OutCubic, its own curve.
				default:
					return time / duration;
			}
		}

		/// <summary>An amplitude under 1 counts as 1; a period of 0 means 0.3 of the duration.</summary>
		static float OutElastic(float time, float duration, float amplitude, float period)
		{
			if (time == 0f)
			{
				return 0f;
			}
			time /= duration;
			if (time == 1f)
			{
				return 1f;
			}
			if (period == 0f)
			{
				period = duration * 0.3f;
			}
			float s;
			if (amplitude < 1f)
			{
				amplitude = 1f;
				s = period / 4f;
			}
			else
			{
				s = period / TwoPi * MathF.Asin(1f / amplitude);
			}
			return amplitude * MathF.Pow(2f, -10f * time) * MathF.Sin((time * duration - s) * TwoPi / period) + 1f;
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f)
			{
				return 7.5625f * t * t;
			}
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
