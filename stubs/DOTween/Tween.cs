// Stand-in for the DOTween library (DG.Tweening): Tween, the timeline shared by tweeners and sequences (delay, loops, ease, completion).
namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal float delay;
		internal Ease easeType = Ease.OutQuad;
		internal float easeOvershootOrAmplitude = EaseManager.DefaultOvershootOrAmplitude;
		internal float easePeriod;
		internal TweenCallback onComplete;
		/// <summary>The sequence that plays this tween; null for a tween played by DOTween itself.</summary>
		internal Sequence sequenceParent;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool startupDone;
		internal float elapsedDelay;
		/// <summary>Time played since the delay ended, over all loops.</summary>
		internal float elapsed;

		internal Tween()
		{
			DOTween.Register(this);
		}

		/// <summary>Takes the start values, on the first update after the delay, as DOTween does.</summary>
		internal abstract void Startup();

		/// <summary>Shows the tween at this time of one loop (already turned round for the backward loops of a yoyo).</summary>
		internal abstract void ApplyPosition(float position);

		/// <summary>A tween whose target object was destroyed stops, as in DOTween's safe mode.</summary>
		internal bool TargetDestroyed
		{
			get
			{
				UnityEngine.Object unityTarget = target as UnityEngine.Object;
				return !ReferenceEquals(unityTarget, null) && unityTarget == null;
			}
		}

		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		/// <summary>One frame of a tween that DOTween plays itself.</summary>
		internal void Advance(float deltaTime)
		{
			if (!active || !isPlaying || isComplete)
			{
				return;
			}
			if (TargetDestroyed)
			{
				Kill(false);
				return;
			}
			if (elapsedDelay < delay)
			{
				elapsedDelay += deltaTime;
				if (elapsedDelay < delay)
				{
					return;
				}
				deltaTime = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			Goto(elapsed + deltaTime);
		}

		/// <summary>Moves to a time after the delay; completes at the end of the last loop.</summary>
		internal void Goto(float to)
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			elapsed = to;
			bool completes;
			int loop;
			float position;
			if (duration <= 0f)
			{
				completes = true;
				loop = 0;
				position = 0f;
			}
			else
			{
				int completedLoops = (int)(to / duration);
				completes = loops >= 0 && completedLoops >= loops;
				loop = completes ? loops - 1 : completedLoops;
				position = completes ? duration : to - completedLoops * duration;
			}
			bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
			ApplyPosition(backwards ? duration - position : position);
			if (completes)
			{
				isComplete = true;
				if (sequenceParent == null)
				{
					active = false;
				}
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		/// <summary>With complete, jumps to the end first and calls OnComplete (not for infinite loops).</summary>
		internal virtual void Kill(bool complete)
		{
			if (!active)
			{
				return;
			}
			if (complete && !isComplete && loops >= 0)
			{
				Goto(FullDuration);
			}
			active = false;
		}
	}
}
