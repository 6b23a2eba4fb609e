using UnityEngine;

/// <summary>
/// Sprites behind an animal's bar copy: the background shown while its map partner is out, and
/// the selection mark.
/// </summary>
public class AnimalUIStateSpriteHelper : MonoBehaviour
{
	[SerializeField]
	private GameObject backgroundSprite;

	[SerializeField]
	private GameObject selectedIndication;

	public void ToggleBackgroundSpriteState(bool on)
	{
		backgroundSprite.SetActive(on);
	}

	public void ToggleShowSelectedIndication(bool on)
	{
		selectedIndication.SetActive(on);
	}
}
