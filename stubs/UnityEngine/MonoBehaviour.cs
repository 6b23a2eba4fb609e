// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, with its messages, Invoke and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Every MonoBehaviour not yet destroyed, in creation order: the frame loop walks it.</summary>
		internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal bool engineAwoken;
		internal bool engineEnabledSent;
		internal bool engineStarted;

		internal class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public double time;
			public float repeatRate;
			public bool cancelled;
		}

		/// <summary>Awake the first time the object is live, then OnEnable/OnDisable as live-and-enabled changes.</summary>
		internal void EngineSync()
		{
			if (engineDestroyed)
			{
				return;
			}
			if (!engineAwoken && gameObject.EngineLive)
			{
				engineAwoken = true;
				EngineMessages.Send(this, "Awake");
				if (engineDestroyed)
				{
					return;
				}
			}
			bool live = gameObject.EngineLive;
			bool wantEnabled = engineAwoken && live && engineEnabled;
			if (wantEnabled != engineEnabledSent)
			{
				engineEnabledSent = wantEnabled;
				EngineMessages.Send(this, wantEnabled ? "OnEnable" : "OnDisable");
			}
			if (!live)
			{
				StopAllCoroutines();
			}
		}

		internal void EngineSendDestroy()
		{
			if (engineDestroyed)
			{
				return;
			}
			if (engineEnabledSent)
			{
				engineEnabledSent = false;
				EngineMessages.Send(this, "OnDisable");
			}
			if (engineAwoken)
			{
				EngineMessages.Send(this, "OnDestroy");
			}
		}

		internal override void EngineMarkDestroyed()
		{
			base.EngineMarkDestroyed();
			StopAllCoroutines();
			CancelInvoke();
			all.Remove(this);
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, -1f);
		}

		/// <summary>
		/// Unity also has StartCoroutine and StopCoroutine overloads that take a method name; this
		/// stub has none of them.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (engineDestroyed)
			{
				return;
			}
			if (!EngineMessages.Has(GetType(), methodName))
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			InvokeEntry entry = new InvokeEntry();
			entry.owner = this;
			entry.methodName = methodName;
			entry.time = Time.engineTime + time;
			entry.repeatRate = repeatRate;
			invokes.Add(entry);
		}

		public void CancelInvoke()
		{
			CancelInvoke(null);
		}

		public void CancelInvoke(string methodName)
		{
			foreach (InvokeEntry entry in invokes)
			{
				if (ReferenceEquals(entry.owner, this) && (methodName == null || entry.methodName == methodName))
				{
					entry.cancelled = true;
				}
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		public bool IsInvoking()
		{
			return IsInvoking(null);
		}

		public bool IsInvoking(string methodName)
		{
			return invokes.Exists(e => !e.cancelled && ReferenceEquals(e.owner, this) && (methodName == null || e.methodName == methodName));
		}

		/// <summary>Fires the Invokes that are due; they keep running on inactive objects, as in Unity.</summary>
		internal static void EngineFireInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToArray())
			{
				if (entry.cancelled || entry.time > Time.engineTime + Time.EngineEpsilon)
				{
					continue;
				}
				if (entry.repeatRate > 0f)
				{
					entry.time += entry.repeatRate;
				}
				else
				{
					entry.cancelled = true;
				}
				EngineMessages.Send(entry.owner, entry.methodName);
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		/// <summary>Runs the routine up to its first yield now; it stops when the object is deactivated or destroyed.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine 'routine' couldn't be started!");
				return null;
			}
			if (engineDestroyed || !gameObject.EngineLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			Coroutine.running.Add(coroutine);
			coroutine.EngineAdvance();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in Coroutine.running.ToArray())
			{
				if (ReferenceEquals(coroutine.owner, this) && coroutine.routine == routine)
				{
					coroutine.EngineStop();
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.owner, this))
			{
				routine.EngineStop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in Coroutine.running.ToArray())
			{
				if (ReferenceEquals(coroutine.owner, this))
				{
					coroutine.EngineStop();
				}
			}
		}
	}
}
