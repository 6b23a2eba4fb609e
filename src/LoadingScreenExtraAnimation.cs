/*
 * Decorates the loading screen. On Start it groups the LoadingScreenElement components by element
 * parent and collects the buildings. It then picks one building at random and shows it, together
 * with one matching element per entry in that building's combination list. It also hooks two
 * Loader events. When the in-animation completes, it picks a random name pair whose two clips both
 * exist on the Animation component and plays the in clip. When the out-animation starts, it plays
 * the out clip of that same pair. Both handlers are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenExtraAnimation : MonoBehaviour
{
	/*	Private	*/
	[SerializeField]
	ParticleSystem						particleSystem;
	[SerializeField]
	Transform							buildingsParent;
	private AnimationClip				animationInClip;	//for the aniamtion component to know when to stop playing.
	private AnimationClip				animationOutClip;   //for the aniamtion component to know when to stop playing.
	private string						animationInName;	//for the name of the animation that will be played. Must be inside of animationNamePair and below to determine which one should be played
	private string						animationOutName;   //for the name of the animation that will be played. Must be inside of animationNamePair and below to determine which one should be played
	Animation							extraAnimation;
	[SerializeField]
	List<AnimationPair>					animationsNamePair = new List<AnimationPair>();
	[SerializeField]
	List<Transform>						elementParents = new List<Transform>();
	/// <summary>
	/// Key i holds every LoadingScreenElement under elementParents[i], inactive ones included.
	/// </summary>
	Dictionary<int, List<LoadingScreenElement>> elementDic = new Dictionary<int, List<LoadingScreenElement>>();
	List<LoadingScreenBuilding>	buildings = new List<LoadingScreenBuilding>();
	/// <summary>
	/// Index of the pair last chosen by TryFindValidAnimationName; EnableValidElementsByBuilding
	/// uses a local variable of the same name instead.
	/// </summary>
	int randomIndex = -1;

	void OnDestroy()
	{
		ZenvoRix.Loader.OnLoadAnimationInComplete -= PlayAnimationIn;
		ZenvoRix.Loader.OnLoadAnimationOutStart -= PlayAnimationOutStart;
	}
	void Start()
	{
		extraAnimation = GetComponent<Animation>();
		// These are static Loader events, so OnDestroy must remove both handlers.
		ZenvoRix.Loader.OnLoadAnimationInComplete += PlayAnimationIn;
		ZenvoRix.Loader.OnLoadAnimationOutStart += PlayAnimationOutStart;

		for (int i = 0; i < elementParents.Count; i++)
		{
			List<LoadingScreenElement> elements = new List<LoadingScreenElement>();
			elements.AddRange(elementParents[i].GetComponentsInChildren<LoadingScreenElement>(true));
			elementDic.Add(i, elements);
		}

		buildings.AddRange(buildingsParent.GetComponentsInChildren<LoadingScreenBuilding>(true));

		EnableValidElementsByBuilding();
	}

	void EnableValidElementsByBuilding()
	{
		int randomIndex = -1;
		if (buildings.Count > 0)
		{
			// Random.Range(0, 1000) gives 0 to 999, so with 3 buildings the pick is that value
			// modulo 3.
			randomIndex = UnityEngine.Random.Range(0, 1000) % buildings.Count;
			if (buildings[randomIndex] != null)
			{
				for (int i = 0; i < buildings[randomIndex].CombinationElements.Count; i++)
				{
					if (elementDic.ContainsKey(i))
					{
						for (int j = 0; j < elementDic[i].Count; j++)
						{
							// Only the first matching element in each group is shown. The building
							// is activated only when at least one entry finds a match, and entries
							// beyond the last group are skipped.
							if (elementDic[i][j].LoadingScreenElementType == buildings[randomIndex].CombinationElements[i])
							{
								buildings[randomIndex].gameObject.SetActive(true);
								elementDic[i][j].gameObject.SetActive(true);
								break;
							}
						}
					}
				}
			}
		}
	}

	bool TryFindValidAnimationName()
	{
		// Cleared first, so a search that finds no pair leaves the names empty and nothing is
		// played.
		animationInName = string.Empty;
		animationOutName = string.Empty;
		animationInClip = null;
		animationOutClip = null;
		// Pairs missing either clip are removed from the serialized list for good, so each retry
		// draws from fewer pairs. The loop ends on the first pair with both clips, or when no
		// pairs are left.
		while (animationsNamePair.Count > 0 && (animationInClip == null || animationOutClip == null))
		{
			randomIndex = UnityEngine.Random.Range(0, 1000) % animationsNamePair.Count;
			animationInClip = extraAnimation.GetClip(animationsNamePair[randomIndex].animName[0]);
			animationOutClip = extraAnimation.GetClip(animationsNamePair[randomIndex].animName[1]);
			if (animationInClip == null || animationOutClip == null)
			{
				animationsNamePair.RemoveAt(randomIndex);
				continue;
			}
			else
			{
				animationInName = animationsNamePair[randomIndex].animName[0];
				animationOutName = animationsNamePair[randomIndex].animName[1];
				return true;
			}
		}

		return false;
	}

	void PlayAnimationIn(ZenvoRix.Loader loader)
	{
		TryFindValidAnimationName();
		if(animationInName != string.Empty && animationInName != string.Empty)
			extraAnimation.Play(animationInName);
	}
	void PlayAnimationOutStart(ZenvoRix.Loader loader)
	{
		// Plays the out clip of the pair chosen by the latest PlayAnimationIn.
		if (animationOutName != string.Empty && animationOutName != string.Empty)
			extraAnimation.Play(animationOutName);
	}

	void PlayParticle()
	{
		if (particleSystem != null)
		{
			particleSystem.Play();
		}
	}
	void StopParticle()
	{
		if (particleSystem != null)
		{
			particleSystem.Stop();
		}
	}

	[System.Serializable]
	class AnimationPair
	{
		/// <summary>
		/// Element 0 is the in-clip name and element 1 the out-clip name; both must exist as clips
		/// on the Animation component.
		/// </summary>
		public string[]		animName = new string[2];
	}
}
