// Stand-in for the Unity engine (UnityEngine): AnimationState, the playing state of one clip in an Animation.
namespace UnityEngine
{
	[System.Serializable]
	public class AnimationState
	{
		internal AnimationClip engineClip;
		internal string engineName;
		internal float engineSpeed = 1f;
		internal float engineTime;
		internal bool engineEnabled;
		internal WrapMode engineWrapMode;
		/// <summary>Counts plays and stops, so Animation notices when an event handler restarted or stopped the state.</summary>
		internal int engineVersion;

		internal AnimationState(AnimationClip clip, string name)
		{
			engineClip = clip;
			engineName = name;
			engineWrapMode = clip.wrapMode;
		}

		public AnimationClip clip
		{
			get { return engineClip; }
		}

		public string name
		{
			get { return engineName; }
		}

		public float speed
		{
			get { return engineSpeed; }
			set { engineSpeed = value; }
		}

		public float time
		{
			get { return engineTime; }
			set { engineTime = value; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? engineTime / length : 0f; }
			set { engineTime = value * length; }
		}

		public float length
		{
			get { return engineClip.length; }
		}

		public bool enabled
		{
			get { return engineEnabled; }
			set { engineEnabled = value; }
		}

		public WrapMode wrapMode
		{
			get { return engineWrapMode; }
			set { engineWrapMode = value; }
		}
	}
}
