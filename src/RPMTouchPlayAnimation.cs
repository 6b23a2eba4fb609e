using UnityEngine;

/// <summary>
/// A prop that plays a clip and a sound when touched, and takes no touch while the clip plays.
/// </summary>
public class RPMTouchPlayAnimation : RPMTouchInteract
{
	[SerializeField]
	protected AnimationClip touchAnimation;

	[SerializeField]
	protected string touchSound;

	protected Animation touchAnimationPlayer;

	protected override void DoInitialize()
	{
		touchAnimationPlayer = GetComponentInChildren<Animation>();
		if (touchAnimation != null)
		{
			touchDelay = touchAnimation.length;
		}
	}

	protected override void DoTouchInteract()
	{
		if (touchAnimationPlayer != null && touchAnimation != null)
		{
			touchAnimationPlayer.Play(touchAnimation.name);
		}
		if (!string.IsNullOrEmpty(touchSound))
		{
			RolePlaySoundHelper.PlaySound(touchSound);
		}
	}
}
