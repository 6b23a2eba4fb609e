/*
 * Forwards an animation event's string argument to RolePlaySoundHelper, which plays the sound with
 * that name.
 */
using UnityEngine;

public class AnimationEventPlaySound : MonoBehaviour
{
	public void OnRPMAnimationEvent(string name)
	{
		RolePlaySoundHelper.PlaySound(name);
	}
}
