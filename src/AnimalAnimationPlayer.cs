using UnityEngine;

/// <summary>
/// Plays an animal's animation clips, each named as its AnimalAnimationEnum value.
/// </summary>
public class AnimalAnimationPlayer : MonoBehaviour
{
	[SerializeField]
	private Animation animalAnimation;

	public void Play(AnimalAnimationEnum animationType)
	{
		animalAnimation.Play(animationType.ToString());
	}
}
