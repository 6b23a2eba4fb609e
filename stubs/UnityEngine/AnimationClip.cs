// Stand-in for the Unity engine (UnityEngine): AnimationClip, a length and events; it animates no property.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		float engineLength;
		bool engineLegacy;
		WrapMode engineWrapMode;
		List<AnimationEvent> engineEvents = new List<AnimationEvent>();

		/// <summary>Settable here: Unity takes a clip's length from its curves, which these clips do not have.</summary>
		public float length
		{
			get { return engineLength; }
			set { engineLength = value; }
		}

		public bool legacy
		{
			get { return engineLegacy; }
			set { engineLegacy = value; }
		}

		public WrapMode wrapMode
		{
			get { return engineWrapMode; }
			set { engineWrapMode = value; }
		}

		/// <summary>In time order.</summary>
		public AnimationEvent[] events
		{
			get { return engineEvents.ToArray(); }
			set
			{
				engineEvents.Clear();
				foreach (AnimationEvent evt in value)
				{
					AddEvent(evt);
				}
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			int index = engineEvents.Count;
			while (index > 0 && engineEvents[index - 1].time > evt.time)
			{
				index--;
			}
			engineEvents.Insert(index, evt);
		}
	}
}
