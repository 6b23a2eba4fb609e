// Stand-in for the DOTween library (DG.Tweening): DOTween, which keeps the tweens and plays them on every frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent component;

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>Kills the tweens whose target (or id) is targetOrId; with complete, they jump to their end first.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null)
			{
				return 0;
			}
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.active && tween.sequenceParent == null && ReferenceEquals(tween.target, targetOrId))
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}

		public static int KillAll(bool complete = false)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.active && tween.sequenceParent == null)
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}

		/// <summary>Pauses (or, toggling, pauses or resumes) the tweens whose target is target.</summary>
		internal static int PauseTarget(object target, bool toggle)
		{
			int count = 0;
			foreach (Tween tween in tweens)
			{
				if (tween.active && tween.sequenceParent == null && ReferenceEquals(tween.target, target))
				{
					tween.isPlaying = toggle && !tween.isPlaying;
					count++;
				}
			}
			return count;
		}

		/// <summary>Every new tween comes here; the hidden component that plays them is made when there is none.</summary>
		internal static void Register(Tween tween)
		{
			if (component == null)
			{
				GameObject holder = new GameObject("[DOTween]");
				component = holder.AddComponent<DOTweenComponent>();
				Object.DontDestroyOnLoad(holder);
			}
			tweens.Add(tween);
		}

		/// <summary>Called by the hidden component's Update: one frame of every tween; tweens made meanwhile wait for the next frame.</summary>
		internal static void EngineUpdate(float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.sequenceParent == null)
				{
					tween.Advance(deltaTime);
				}
			}
			tweens.RemoveAll(tween => !tween.active || tween.sequenceParent != null);
		}

		/// <summary>Called by EngineHost.Reset between runs: forgets every tween and the destroyed component.</summary>
		internal static void EngineReset()
		{
			tweens.Clear();
			component = null;
		}
	}
}
