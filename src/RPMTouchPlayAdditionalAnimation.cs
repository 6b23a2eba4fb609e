using UnityEngine;

/// <summary>
/// A touch prop that also plays a second clip, timed to end when the prop takes touches again.
/// </summary>
public class RPMTouchPlayAdditionalAnimation : RPMTouchPlayAnimation
{
	[SerializeField]
	protected AnimationClip additionalAnimation;

	protected override void DoInitialize()
	{
		base.DoInitialize();
		if (additionalAnimation != null)
		{
			touchDelay += additionalAnimation.length;
		}
	}

	protected override void DoTouchInteract()
	{
		base.DoTouchInteract();
		if (additionalAnimation != null)
		{
			Invoke("PlayAdditionalAnimation", Mathf.Max(0, touchDelay - additionalAnimation.length));
		}
	}

	protected void PlayAdditionalAnimation()
	{
		if (touchAnimationPlayer != null)
		{
			touchAnimationPlayer.Play(additionalAnimation.name);
		}
	}
}
