// Stand-in for the DOTween library (DG.Tweening): Tweener, a tween of one value of its target.
using System;

namespace DG.Tweening
{
	public sealed class Tweener : Tween
	{
		internal Action engineStartup;
		/// <summary>Sets the target's value for a time of one loop.</summary>
		internal Action<float> engineApply;
		/// <summary>For path tweens: how far ahead (a fraction of the path) the target looks; negative when it does not turn.</summary>
		internal float engineLookAhead = -1f;

		internal Tweener(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
		}

		internal override void Startup()
		{
			engineStartup();
		}

		internal override void ApplyPosition(float position)
		{
			if (!TargetDestroyed)
			{
				engineApply(position);
			}
		}

		/// <summary>The eased fraction (0 to 1, beyond for overshooting eases) at a time of one loop.</summary>
		internal float Eased(float position)
		{
			return EaseManager.Evaluate(easeType, position, duration, easeOvershootOrAmplitude, easePeriod);
		}
	}
}
