using UnityEngine;
using ZenvoRix;

/// <summary>
/// Plays the UI's sounds through the SoundPlayer on the same object. Without one, nothing plays.
/// </summary>
public class UISoundPlayer : MonoBehaviour
{
	static UISoundPlayer instance;

	SoundPlayer soundPlayer;

	void Awake()
	{
		// The first player wins. Later copies destroy their whole GameObject.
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
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Returns the sound's id, or -1 when no player is ready.
	/// </summary>
	public static int PlaySound(string soundName)
	{
		int soundId = -1;
		if (instance != null && instance.soundPlayer != null)
		{
			soundId = instance.soundPlayer.Play(soundName);
		}

		return soundId;
	}
}
