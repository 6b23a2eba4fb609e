/*
 * Slides a container of pages sideways so the chosen page ends at world x = 0. The arrow buttons
 * and the touch-up event of a DPScrollView swipe both drive it. pageIndex and pageCount are the
 * shared state: the arrows hide at either end and SetPageCount clamps the index. When each slide
 * finishes, the dots are updated, swiping is turned back on and the swipe borders are widened
 * toward each neighbouring page.
 */
using UnityEngine;
using DG.Tweening;

public class MapSelectionPageControl : MonoBehaviour
{
	[SerializeField]
	private Transform[] pages;
	[SerializeField]
	private Transform arrowLeft;
	[SerializeField]
	private Transform arrowRight;
	[SerializeField]
	private Transform pageContainer;
	[SerializeField]
	private MapSelectionDots mapSelectionDots;
	[SerializeField]
	private DPScrollView mapSelectionSwipe;

	private int pageIndex = 0;
	private int pageCount = 5;
	/// <summary>
	/// A fast swipe lowers this to 0.3 s for a single move; MoveToPage restores 0.5 right after
	/// starting the tween.
	/// </summary>
	private float movePageTime = 0.5f;

	private void OnDestroy()
	{
		if (pageContainer != null)
		{
			DOTween.Kill(pageContainer);
		}
	}

	void Start()
	{
		mapSelectionSwipe.touchUpNotify = SwipeTouchUpHandle;
		SetSwipeContentBound();
	}

	public void SetPageCount(int pageCount)
	{
		this.pageCount = pageCount;
		// If the current page no longer exists, the index clamps to the last page and slides
		// there; for example, index 1 with a new count of 1 becomes 0.
		if (pageIndex >= pageCount)
		{
			pageIndex = pageCount - 1;
			MoveToPage();
		}
		UpdateArrow();
	}

	public void PageLeftClick()
	{
		if (pageIndex > 0)
		{
			pageIndex--;
			MoveToPage();
		}
		UpdateArrow();
	}

	public void PageRightClick()
	{
		if (pageIndex < pageCount - 1)
		{
			pageIndex++;
			MoveToPage();
		}
		UpdateArrow();
	}

	private void SwipeTouchUpHandle(float speed)
	{
		mapSelectionSwipe.StopScrollMove();
		// Swiping stays off until the tween in MoveToPage completes.
		mapSelectionSwipe.enabled = false;
		// A speed above 0.3 in either direction counts as a flick: positive moves one page left
		// and negative one page right, when such a page exists.
		if (Mathf.Abs(speed) > 0.3)
		{
			if (speed > 0)
			{
				if (pageIndex > 0)
				{
					movePageTime = 0.3f;
					PageLeftClick();
					return;
				}
			}
			else
			{
				if (pageIndex < pageCount - 1)
				{
					movePageTime = 0.3f;
					PageRightClick();
					return;
				}
			}
		}

		var offsetFromPage = pageContainer.position.x - (pages[pageIndex].position.x);
		// This works out to the current page's own world x, which is how far the drag has moved it
		// from centre. Beyond 4 units it snaps to the neighbour it was dragged toward.
		var currPageIndexPosition = pageContainer.position.x - offsetFromPage;
		if (Mathf.Abs(currPageIndexPosition) > 4f)
		{
			if (currPageIndexPosition > 0)
			{
				if (pageIndex > 0)
				{
					PageLeftClick();
					return;
				}
			}
			else
			{
				if (pageIndex < pageCount - 1)
				{
					PageRightClick();
					return;
				}
			}
		}

		// With neither a flick nor a long drag, the current page slides back into place.
		MoveToPage();
	}

	private void MoveToPage()
	{
		var page = pages[pageIndex];
		// Shifting by minus the page's x centres it; a page at x 8 moves the container 8 units
		// left.
		pageContainer.DOMove(pageContainer.position - new Vector3(page.position.x, 0, 0), movePageTime).SetEase(Ease.Linear).OnComplete(() =>
		{
			mapSelectionDots.SetSelection(pageIndex);
			mapSelectionSwipe.enabled = true;
			SetSwipeContentBound();
		});
		movePageTime = 0.5f;
	}

	private void SetSwipeContentBound()
	{
		// The borders are reset to the visible bounds, then pushed one page width toward each side
		// that has another page, which limits a drag to one neighbour.
		mapSelectionSwipe.contentBorder1.position = mapSelectionSwipe.bound1.position;
		mapSelectionSwipe.contentBorder2.position = mapSelectionSwipe.bound2.position;

		var pageWidth = mapSelectionSwipe.bound2.position.x - mapSelectionSwipe.bound1.position.x;
		if (pageIndex > 0)
		{
			mapSelectionSwipe.contentBorder1.position -= new Vector3(pageWidth, 0, 0);
		}

		if (pageIndex < pageCount - 1)
		{
			mapSelectionSwipe.contentBorder2.position += new Vector3(pageWidth, 0, 0);
		}
	}

	private void UpdateArrow()
	{
		arrowLeft.gameObject.SetActive(pageIndex > 0);
		arrowRight.gameObject.SetActive(pageIndex < pageCount - 1);
	}
}
