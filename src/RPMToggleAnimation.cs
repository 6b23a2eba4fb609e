using UnityEngine;

/// <summary>
/// A switch that plays one clip when turned on and another when turned off, and takes the next
/// touch when the clip is over.
/// </summary>
public class RPMToggleAnimation : RPMToggleTouchInteract
{
	[SerializeField]
	private AnimationClip onAnimation;

	[SerializeField]
	private AnimationClip offAnimation;

	private Animation toggleAnimation;

	protected override void DoInitialize()
	{
		toggleAnimation = GetComponentInChildren<Animation>();
	}

	protected override void DoToggleOnInteract()
	{
		PlayToggle(onAnimation);
	}

	protected override void DoToggleOffInteract()
	{
		PlayToggle(offAnimation);
	}

	private void PlayToggle(AnimationClip clip)
	{
		if (toggleAnimation != null && clip != null)
		{
			toggleAnimation.Play(clip.name);
			Invoke("EnableInteract", clip.length);
		}
		else
		{
			EnableInteract();
		}
	}
}
