/*
 * Keeps one registered instance holding a SoundPlayer and exposes static play and stop calls
 * through it; any later copy destroys its own GameObject. Without a live instance that has a
 * SoundPlayer, PlaySound returns -1 and StopSound does nothing.
 */
using UnityEngine;
using ZenvoRix;

public class RolePlaySoundHelper : MonoBehaviour
{
	/*	Static	*/
	static RolePlaySoundHelper instance;

	/*	Private	*/
	SoundPlayer				soundPlayer;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			soundPlayer = GetComponent<SoundPlayer>();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		// Only the registered instance clears the static field, so a destroyed duplicate leaves
		// the live one in place.
		if (instance == this)
		{
			instance = null;
		}
	}

	public static int PlaySound(string soundName)
	{
		int soundId = -1;
		if (CanPlay())
		{
			soundId = instance.soundPlayer.Play(soundName);
		}

		return soundId;
	}

	public static void StopSound(int id)
	{
		if (CanPlay())
		{
			instance.soundPlayer.Stop(id);
		}
	}

	static bool CanPlay()
	{
		return instance != null && instance.soundPlayer != null;
	}
}
