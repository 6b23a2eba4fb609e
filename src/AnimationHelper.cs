/*
 * Sets one playback speed on every clip of an Animation component.
 */
using UnityEngine;

public static class AnimationHelper
{
	public static void SetPlaySpeed(Animation anim, float speed)
	{
		// Enumerating an Animation yields one AnimationState per clip it holds.
		foreach (AnimationState state in anim)
		{
			state.speed = speed;
		}
	}
}
