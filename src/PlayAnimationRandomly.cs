/*
 * After a random wait between the min and max times, crossfades to the next listed clip, or plays
 * the Animation's default clip when the list is empty. With returnToDefaultClip set, the default
 * clip plays again after the chosen clip's length, and only then is a new wait drawn. Otherwise
 * the next wait is drawn at once. EnableTimer pauses the countdown or restarts it with a fresh
 * wait.
 */
using UnityEngine;

public class PlayAnimationRandomly : MonoBehaviour
{
	/*	Public  */

	[SerializeField]
	Animation			animationComponent;
	[SerializeField]
	AnimationClip[]		animationClips;
	[SerializeField]
	float				crossfadeTime;
	[SerializeField]
	bool				returnToDefaultClip;
	[SerializeField]
	float				minRandomTime = 1f;
	[SerializeField]
	float				maxRandomTime = 10f;
	[SerializeField]
	bool				ignoreIfAlreadyPlayingAnimation = true;

	/*	Private  */
	bool startTimer;
	float currentRandomTime;
	int currentAnimationIndex;
	int animationCount;

	void Awake()
	{
		if (animationComponent == null)
		{
			animationComponent = GetComponent<Animation>();
		}
	}

	void Start()
	{
		// Without an Animation component the timer never starts.
		if (animationComponent != null)
		{
			animationCount = animationClips.Length;
			currentRandomTime = Random.Range(minRandomTime, maxRandomTime);
			startTimer = true;
		}
	}

	void Update()
	{
		if (startTimer)
		{
			currentRandomTime -= Time.deltaTime;
			// While a clip runs on to the default one, the wait restarts only when it returns.
			if (currentRandomTime <= 0f && !IsInvoking("ReturnToDefualtClip"))
			{
				PlayAnimation();
			}
		}
	}

	public void EnableTimer(bool shouldBeEnabled)
	{
		startTimer = shouldBeEnabled;
		if (shouldBeEnabled)
		{
			currentRandomTime = Random.Range(minRandomTime, maxRandomTime);
		}
	}

	void PlayAnimation()
	{
		if (!ignoreIfAlreadyPlayingAnimation)
		{
			// When the flag is false, a running animation defers the play; the countdown stays at
			// or below zero, so the play is retried every frame until the animation stops.
			if (animationComponent.isPlaying)
			{
				return;
			}
		}

		// One second is the fallback delay before returning to the default clip when no clip could
		// be played.
		float clipLength = 1f;
		if (animationClips.Length > 0)
		{
			animationComponent.CrossFade(animationClips[currentAnimationIndex].name, crossfadeTime);
			clipLength = animationClips[currentAnimationIndex].length;
			currentAnimationIndex++;

			// Clips play in array order and wrap around: with 3 clips the order is 0, 1, 2, 0.
			if (currentAnimationIndex == animationCount)
			{
				currentAnimationIndex = 0;
			}
		}
		else if (animationComponent.clip != null)
		{
			animationComponent.Play();
			clipLength = animationComponent.clip.length;
		}

		if (returnToDefaultClip)
		{
			// The next wait is drawn only once the default clip resumes, so the gap between random
			// clips is the clip length plus a new random wait.
			Invoke("ReturnToDefualtClip", clipLength);
		}
		else
		{
			currentRandomTime = Random.Range(minRandomTime, maxRandomTime);
		}
	}

	void ReturnToDefualtClip()
	{
		if (animationComponent != null && animationComponent.clip != null)
		{
			animationComponent.Play();
		}

		currentRandomTime = Random.Range(minRandomTime, maxRandomTime);
	}
}
