// Stand-in for the DOTween library (DG.Tweening): Sequence, tweens and callbacks played one after another on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		class Item
		{
			internal float time;
			internal Tween tween;
			internal TweenCallback callback;
		}

		readonly List<Item> items = new List<Item>();
		/// <summary>The last time shown; callbacks fire when the time passes theirs.</summary>
		float lastPosition = -1f;

		internal Sequence()
		{
			easeType = Ease.Linear;
		}

		internal void AppendTween(Tween tween)
		{
			tween.sequenceParent = this;
			items.Add(new Item { time = duration, tween = tween });
			// An infinitely looping tween adds one loop's length here and keeps its loops below 0,
			// whereas DOTween sets such a nested tween to a single loop.
			duration += tween.delay + (tween.loops < 0 ? tween.duration : tween.FullDuration);
		}

		internal void AppendCallback(TweenCallback callback)
		{
			items.Add(new Item { time = duration, callback = callback });
		}

		internal override void Startup()
		{
		}

		internal override void ApplyPosition(float position)
		{
			float from = lastPosition;
			lastPosition = position;
			foreach (Item item in items)
			{
				if (!active && !isComplete)
				{
					return;
				}
				if (item.callback != null)
				{
					if (item.time > from && item.time <= position)
					{
						item.callback();
					}
					continue;
				}
				Tween tween = item.tween;
				float local = position - item.time - tween.delay;
				// A nested tween that has completed is not played again when the sequence loops,
				// unlike in DOTween.
				if (local >= 0f && !tween.isComplete && tween.active)
				{
					tween.Goto(local);
				}
			}
		}

		internal override void Kill(bool complete)
		{
			base.Kill(complete);
			foreach (Item item in items)
			{
				if (item.tween != null)
				{
					item.tween.active = false;
				}
			}
		}
	}
}
