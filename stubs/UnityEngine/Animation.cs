// Stand-in for the Unity engine (UnityEngine): Animation, the legacy player of named clips; the clips move nothing, their events are sent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		AnimationClip engineClip;
		bool enginePlayAutomatically = true;
		List<AnimationState> engineStates = new List<AnimationState>();

		/// <summary>The default clip, played by Play() and, with playAutomatically, when the object becomes active.</summary>
		public AnimationClip clip
		{
			get { return engineClip; }
			set { engineClip = value; }
		}

		public bool playAutomatically
		{
			get { return enginePlayAutomatically; }
			set { enginePlayAutomatically = value; }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in engineStates)
				{
					if (state.engineEnabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get { return FindState(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = FindState(newName);
			if (old != null)
			{
				engineStates.Remove(old);
			}
			engineStates.Add(new AnimationState(clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = FindState(name);
			return state != null ? state.engineClip : null;
		}

		public bool Play()
		{
			if (engineClip == null)
			{
				return false;
			}
			AnimationState state = FindState(engineClip.name);
			if (state == null || state.engineClip != engineClip)
			{
				AddClip(engineClip, engineClip.name);
				state = FindState(engineClip.name);
			}
			Play(state);
			return true;
		}

		public bool Play(string animation)
		{
			AnimationState state = FindState(animation);
			if (state == null)
			{
				return false;
			}
			Play(state);
			return true;
		}

		/// <summary>Without blending here: the same as Play(animation).</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in engineStates)
			{
				StopState(state);
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = FindState(name);
			return state != null && state.engineEnabled;
		}

		/// <summary>Applies the current frame of the clips; they animate no property here, so there is nothing to apply.</summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return engineStates.ToArray().GetEnumerator();
		}

		internal override void EngineFrameUpdate()
		{
			// Unity plays at the activation itself, before the object's scripts run; here it comes at the first frame after,
			// so a clip the scripts already started is left playing.
			if (EngineEnableWatch.JustEnabled(this) && enginePlayAutomatically && engineClip != null && !isPlaying)
			{
				Play();
			}
			foreach (AnimationState state in engineStates.ToArray())
			{
				if (state.engineEnabled)
				{
					Advance(state, Time.deltaTime);
				}
			}
		}

		AnimationState FindState(string name)
		{
			foreach (AnimationState state in engineStates)
			{
				if (state.engineName == name)
				{
					return state;
				}
			}
			return null;
		}

		/// <summary>As Unity: the others stop; a state already playing goes on without rewinding.</summary>
		void Play(AnimationState state)
		{
			foreach (AnimationState other in engineStates)
			{
				if (other != state)
				{
					StopState(other);
				}
			}
			if (!state.engineEnabled)
			{
				state.engineEnabled = true;
				state.engineTime = 0f;
				state.engineVersion++;
			}
		}

		static void StopState(AnimationState state)
		{
			if (state.engineEnabled)
			{
				state.engineEnabled = false;
				state.engineVersion++;
			}
			state.engineTime = 0f;
		}

		/// <summary>Moves the state's time on and sends the events it passes; a Once clip stops and rewinds at its end.</summary>
		void Advance(AnimationState state, float deltaTime)
		{
			float from = state.engineTime;
			float to = from + deltaTime * state.engineSpeed;
			float length = state.length;
			int version = state.engineVersion;
			if (state.engineWrapMode == WrapMode.Loop && length > 0f)
			{
				while (to >= length)
				{
					state.engineTime = length;
					if (!SendEvents(state, version, from, length, true))
					{
						return;
					}
					from = 0f;
					to -= length;
				}
				state.engineTime = to;
				SendEvents(state, version, from, to, false);
			}
			else if (to >= length)
			{
				state.engineTime = length;
				if (SendEvents(state, version, from, length, true))
				{
					StopState(state);
				}
			}
			else
			{
				state.engineTime = to;
				SendEvents(state, version, from, to, false);
			}
		}

		/// <summary>Sends the events timed in [from, to) (or [from, to]); false when a handler stopped or restarted the state.</summary>
		bool SendEvents(AnimationState state, int version, float from, float to, bool includeEnd)
		{
			foreach (AnimationEvent evt in state.engineClip.events)
			{
				if (evt.time >= from && (evt.time < to || (includeEnd && evt.time <= to)))
				{
					gameObject.SendMessage(evt.functionName, evt.stringParameter);
					if (state.engineVersion != version || engineDestroyed)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
