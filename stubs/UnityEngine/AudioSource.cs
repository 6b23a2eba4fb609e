// Stand-in for the Unity engine (UnityEngine): AudioSource, plays a clip for its length with the time advancing; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip engineClip;
		float engineVolume = 1f;
		float enginePitch = 1f;
		bool engineLoop;
		bool engineMute;
		bool enginePlayOnAwake = true;
		float engineTime;
		bool enginePlaying;
		bool enginePaused;
		/// <summary>The time left of each sound started by PlayOneShot.</summary>
		List<float> engineOneShots = new List<float>();

		public AudioClip clip
		{
			get { return engineClip; }
			set { engineClip = value; }
		}

		public float volume
		{
			get { return engineVolume; }
			set { engineVolume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return enginePitch; }
			set { enginePitch = value; }
		}

		public bool loop
		{
			get { return engineLoop; }
			set { engineLoop = value; }
		}

		public bool mute
		{
			get { return engineMute; }
			set { engineMute = value; }
		}

		/// <summary>As Unity: the clip plays whenever the source becomes active and enabled.</summary>
		public bool playOnAwake
		{
			get { return enginePlayOnAwake; }
			set { enginePlayOnAwake = value; }
		}

		public float time
		{
			get { return engineTime; }
			set { engineTime = engineClip != null ? Mathf.Clamp(value, 0f, engineClip.length) : 0f; }
		}

		public bool isPlaying
		{
			get { return (enginePlaying && !enginePaused) || engineOneShots.Count > 0; }
		}

		/// <summary>As Unity: resumes when paused, restarts when playing, else starts from the current time.</summary>
		public void Play()
		{
			if (engineClip == null)
			{
				return;
			}
			if (enginePaused)
			{
				enginePaused = false;
				return;
			}
			if (enginePlaying)
			{
				engineTime = 0f;
			}
			enginePlaying = true;
		}

		public void Stop()
		{
			enginePlaying = false;
			enginePaused = false;
			engineTime = 0f;
			engineOneShots.Clear();
		}

		public void Pause()
		{
			if (enginePlaying)
			{
				enginePaused = true;
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
			{
				engineOneShots.Add(clip.length);
			}
		}

		internal override void EngineFrameUpdate()
		{
			// Unity plays at the activation itself, before the object's scripts run; here it comes at the first frame after,
			// so a source the scripts already started is left as it is.
			if (EngineEnableWatch.JustEnabled(this) && enginePlayOnAwake && !enginePlaying)
			{
				Play();
			}
			if (enginePaused)
			{
				return;
			}
			float deltaTime = Time.deltaTime;
			if (enginePlaying)
			{
				engineTime += deltaTime * System.Math.Abs(enginePitch);
				float length = engineClip != null ? engineClip.length : 0f;
				if (engineTime >= length)
				{
					if (engineLoop && length > 0f)
					{
						engineTime %= length;
					}
					else
					{
						enginePlaying = false;
						engineTime = 0f;
					}
				}
			}
			for (int i = engineOneShots.Count - 1; i >= 0; i--)
			{
				engineOneShots[i] -= deltaTime;
				if (engineOneShots[i] <= 0f)
				{
					engineOneShots.RemoveAt(i);
				}
			}
		}
	}
}
