/*
 * Shows a row of preset dot sprites, activating enough of them for a count and coloring the one at
 * the selected index.
 */
using UnityEngine;

public class MapSelectionDots : MonoBehaviour
{
	public int DotCount
	{
		get
		{
			return dots.Length;
		}
	}

	[SerializeField]
	SpriteRenderer[]	dots;
	[SerializeField]
	Color				colorSelect;
	[SerializeField]
	Color				colorNomal;

	public void		SetCount(int count)
	{
		// A positive count shows one extra dot, and the row shifts left by 0.2 per dot beyond the
		// first: count 3 shows 4 dots at x = -0.6. Count 0 hides every dot and keeps the position.
		int totalCount = count > 0 ? count + 1 : count;

		for (int i = 0; i < dots.Length; i++)
		{
			dots[i].gameObject.SetActive(i < totalCount);
		}

		if (totalCount == 0)
		{
			return ;
		}

		float x = -0.2f * (totalCount - 1);
		transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
	}

	public void		SetSelection(int index)
	{
		for (int i = 0; i < dots.Length; i++)
		{
			// An index outside the array leaves every dot in the normal color.
			dots[i].color = i == index ? colorSelect : colorNomal;
		}
	}
}
