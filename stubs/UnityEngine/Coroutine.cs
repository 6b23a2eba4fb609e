// Stand-in for the Unity engine (UnityEngine): Coroutine, an IEnumerator stepped by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal static List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int resumeFrame;
		double resumeTime;
		bool atEndOfFrame;
		Coroutine waitCoroutine;
		AsyncOperation waitOperation;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		internal void EngineStop()
		{
			done = true;
			running.Remove(this);
		}

		/// <summary>Steps the routine until it yields something to wait for; a yielded IEnumerator runs nested at once.</summary>
		internal void EngineAdvance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					// With EngineHost.ThrowOnException set, Report rethrows the exception out of
					// the frame, where Unity only logs it and stops the coroutine.
					EngineStop();
					EngineMessages.Report(e);
					return;
				}
				if (done)
				{
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						EngineStop();
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				// Any other yielded object, WaitForFixedUpdate included, resumes in the next
				// frame's yield phase, while Unity resumes WaitForFixedUpdate after FixedUpdate.
				Wait(current);
				return;
			}
		}

		void Wait(object instruction)
		{
			resumeFrame = Time.frameCount + 1;
			resumeTime = 0;
			atEndOfFrame = false;
			waitCoroutine = instruction as Coroutine;
			waitOperation = instruction as AsyncOperation;
			if (instruction is WaitForSeconds)
			{
				resumeTime = Time.engineTime + ((WaitForSeconds)instruction).engineSeconds;
			}
			else if (instruction is WaitForEndOfFrame)
			{
				atEndOfFrame = true;
				resumeFrame = EngineHost.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			}
			else if (waitCoroutine != null || waitOperation != null)
			{
				resumeFrame = 0;
			}
		}

		bool Ready(bool endOfFrame)
		{
			if (endOfFrame != atEndOfFrame || Time.frameCount < resumeFrame)
			{
				return false;
			}
			if (waitCoroutine != null)
			{
				return waitCoroutine.done;
			}
			if (waitOperation != null)
			{
				return waitOperation.isDone;
			}
			return Time.engineTime + Time.EngineEpsilon >= resumeTime;
		}

		/// <summary>Resumes the coroutines whose wait is over: the frame's yield phase, or its end-of-frame phase.</summary>
		internal static void EngineResume(bool endOfFrame)
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (coroutine.done)
				{
					continue;
				}
				if (coroutine.owner.engineDestroyed || !coroutine.owner.gameObject.EngineLive)
				{
					coroutine.EngineStop();
					continue;
				}
				if (coroutine.Ready(endOfFrame))
				{
					coroutine.EngineAdvance();
				}
			}
		}
	}
}
