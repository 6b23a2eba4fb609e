using System.Collections.Generic;
using UnityEngine;
using ZenvoRix.SoundInternal;

namespace ZenvoRix
{
	/// <summary>
	/// Plays its sounds by name on pooled AudioSources (copies of audioSourcePrefab, children of this
	/// object). Play returns an id for Stop and TryGetAudioSource, or -1 for an unknown name. A
	/// sound that does not loop is recycled when it ends. Sounds and music are muted apart; the
	/// player with isMusic set plays music.
	/// </summary>
	public class SoundPlayer : MonoBehaviour
	{
		static bool soundsMuted;
		static bool musicMuted;
		static List<SoundPlayer> players = new List<SoundPlayer>();

		public SoundInfo[] sounds;
		public AudioSource audioSourcePrefab;
		public int poolSize = 4;
		public bool isMusic;

		AudioSourcePool audioSourcePool;
		SoundEventPool soundEventPool;
		SoundEventIDGenerator idGenerator;
		Dictionary<int, SoundEvent> playing = new Dictionary<int, SoundEvent>();
		List<int> finished = new List<int>();

		public static void ToggleSoundsMute(bool mute)
		{
			soundsMuted = mute;
			ApplyMute();
		}

		public static void ToggleMusicMute(bool mute)
		{
			musicMuted = mute;
			ApplyMute();
		}

		static void ApplyMute()
		{
			foreach (SoundPlayer player in players)
			{
				foreach (SoundEvent soundEvent in player.playing.Values)
				{
					soundEvent.sound.audioSource.mute = player.IsMuted();
				}
			}
		}

		void Awake()
		{
			if (audioSourcePrefab == null)
			{
				GameObject template = new GameObject("AudioSource");
				template.transform.parent = transform;
				audioSourcePrefab = template.AddComponent<AudioSource>();
			}

			audioSourcePool = new AudioSourcePool(audioSourcePrefab, poolSize, transform);
			soundEventPool = new SoundEventPool(poolSize);
			idGenerator = new SoundEventIDGenerator();
			players.Add(this);
		}

		void OnDestroy()
		{
			players.Remove(this);
		}

		void Update()
		{
			foreach (KeyValuePair<int, SoundEvent> entry in playing)
			{
				AudioSource source = entry.Value.sound.audioSource;
				if (!source.loop && !source.isPlaying)
				{
					finished.Add(entry.Key);
				}
			}

			foreach (int id in finished)
			{
				Stop(id);
			}
			finished.Clear();
		}

		public int Play(string name)
		{
			return Play(name, 0f);
		}

		public int Play(string name, float time)
		{
			SoundInfo info = FindSound(name);
			if (info == null)
			{
				Debug.LogWarning("SoundPlayer " + this.name + " has no sound " + name);
				return -1;
			}

			AudioSource source = audioSourcePool.GetInstance();
			source.clip = info.clip;
			source.volume = info.volume;
			source.loop = info.loop;
			source.mute = IsMuted();
			source.Play();
			source.time = time;

			SoundEvent soundEvent = soundEventPool.GetInstance();
			soundEvent.id = idGenerator.GetID();
			soundEvent.sound = new Sound(info, source, audioSourcePool);
			playing[soundEvent.id] = soundEvent;
			return soundEvent.id;
		}

		/// <summary>
		/// Stops the sound and returns the time it had reached; an unknown id is ignored and gives 0.
		/// </summary>
		public float Stop(int id)
		{
			SoundEvent soundEvent;
			if (!playing.TryGetValue(id, out soundEvent))
			{
				return 0f;
			}

			playing.Remove(id);
			AudioSource source = soundEvent.sound.audioSource;
			float time = source.time;
			source.Stop();
			source.clip = null;
			soundEvent.sound.RecycleAudioSource();
			soundEvent.sound = null;
			soundEventPool.Recycle(soundEvent);
			return time;
		}

		public bool TryGetAudioSource(int id, out AudioSource audioSource)
		{
			SoundEvent soundEvent;
			if (playing.TryGetValue(id, out soundEvent))
			{
				audioSource = soundEvent.sound.audioSource;
				return true;
			}
			audioSource = null;
			return false;
		}

		bool IsMuted()
		{
			return isMusic ? musicMuted : soundsMuted;
		}

		SoundInfo FindSound(string soundName)
		{
			if (sounds != null)
			{
				foreach (SoundInfo info in sounds)
				{
					if (info != null && info.name == soundName)
					{
						return info;
					}
				}
			}
			return null;
		}
	}
}
