using UnityEngine;
using ZenvoRix;

/// <summary>
/// Plays an animal's own voice ("Hello", "Excited") through the SoundPlayer on the animal.
/// </summary>
public class AnimalSoundHelper : MonoBehaviour
{
	[SerializeField]
	private SoundPlayer soundPlayer;

	public void PlaySound(string soundName)
	{
		if (soundPlayer != null)
		{
			soundPlayer.Play(soundName);
		}
	}
}
