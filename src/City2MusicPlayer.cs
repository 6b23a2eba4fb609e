/*
 * Keeps one persistent music SoundPlayer, built from the Prefabs/MusicPlayer resource, and
 * switches background tracks by music type and a day or night flag. Each switch stops the previous
 * track by its stored id before starting the new one.
 */
using UnityEngine;
using ZenvoRix;

public class City2MusicPlayer
{
	static SoundPlayer instance;

	static bool day = true;
	static int	currentMusicId = -1;
	static MusicType currentType;
	static AudioSource musicAudioSource;

	public static SoundPlayer Instance
	{
		get
		{
			if (instance == null)
			{
				instance = GameObject.Instantiate(Resources.Load<SoundPlayer>("Prefabs/MusicPlayer"));
				GameObject.DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public static void PlayMusic(MusicType type)
	{
		//get the time of the previous music
		float previousMusicTime = 0f;
		// Between two non-None types, the new track starts where the old one was: switching to
		// night at 42 s into the day track starts the night track at 42 s. None always starts from
		// 0.
		if (currentType != MusicType.None && type != MusicType.None)
		{
			if (Instance.TryGetAudioSource(currentMusicId, out musicAudioSource))
			{
				previousMusicTime = musicAudioSource.time;
			}
		}

		currentType = type;

		Instance.Stop(currentMusicId);

		if (type == MusicType.None)
		{
			PlayMusic("BGM_SplashScreen", 0f);
		}
		else if (type == MusicType.BuildMode)
		{
			if (day)
			{
				PlayMusic("BGM_BM_Day", previousMusicTime);
			}
			else
			{
				PlayMusic("BGM_BM_Night", previousMusicTime);
			}
		}
		else if (type == MusicType.RolePlayMode)
		{
			if (day)
			{
				PlayMusic("BGM_RPM_Day", previousMusicTime);
			}
			else
			{
				PlayMusic("BGM_RPM_Night", previousMusicTime);
			}
		}
	}

	static void PlayMusic(string name, float time)
	{
		currentMusicId = Instance.Play(name);
		if (Instance.TryGetAudioSource(currentMusicId, out musicAudioSource))
		{
			musicAudioSource.time = time;
		}
	}

	static void TrySetAudioSourceTime(string name, float time)
	{
	}

	/// <summary>
	/// Replays the current type, so the day or night track takes over at the same position.
	/// </summary>
	public static void ToggleDayNight(bool setToDay)
	{
		day = setToDay;
		PlayMusic(currentType);
	}
}
