/*
 * Drives one saved map's tile in the selection grid. It shows the map's screenshot, or a fallback
 * sprite when no screenshot exists, and plays a punch animation before asking the manager to open
 * the map. Deleting takes two taps: ReadyToRemove toggles a wobbling remove mode, BtnReadyClick
 * makes this tile the manager's single armed item, and Remove destroys the tile and hands its ID
 * back to the manager. The manager must set mapID and mapSelectionManager before any of these are
 * called.
 */
using UnityEngine;
using DG.Tweening;

public class MapSelectionItem : MonoBehaviour
{
	[SerializeField]
	private Sprite defaultSprite;
	[SerializeField]
	private SpriteRenderer screenShot;
	[SerializeField]
	private SpriteRenderer deleteDark;
	[SerializeField]
	private Transform btnReady;
	[SerializeField]
	private Transform btnRemove;
	public DPScrollViewChild dpScrollViewChild;

	[HideInInspector]
	public string mapID;
	[HideInInspector]
	public MapSelectionManager mapSelectionManager;

	private bool isReadyToRemove;

	private void OnDestroy()
	{
		// Stops the endless wobble and any running punch on this transform, so no tween keeps
		// driving a destroyed object.
		DOTween.Kill(transform);
	}

	public void LoadScreenShot()
	{
		// The screenshot path is built from the map ID, so "Map3" reads RootPath +
		// "Map3_Screenshot.png".
		var path = mapSelectionManager.saveDataManager.RootPath + mapID + "_Screenshot.png";
		if (System.IO.File.Exists(path))
		{
			// The 2x2 size is only a starting value; LoadImage resizes the texture to the decoded
			// image.
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(System.IO.File.ReadAllBytes(path));
			screenShot.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
		else
		{
			screenShot.sprite = defaultSprite;
		}
	}

	public void SelectMap()
	{
		// In remove mode a tap is ignored, so a tile can't open a map that is being deleted.
		if (isReadyToRemove == true)
		{
			return;
		}

		// The manager is called only after the 0.4 s punch completes.
		transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f, 7, 1f).OnComplete(() =>
		{
			mapSelectionManager.SelectSaveMap(mapID);
		});
	}

	public bool ClearRemoveState()
	{
		// The active state of btnReady's parent acts as the remove-mode flag. The method returns
		// true only when it had to switch that mode off.
		if (btnReady.parent.gameObject.activeSelf == true)
		{
			isReadyToRemove = false;
			btnReady.parent.gameObject.SetActive(false);
			DOTween.Kill(transform);
			transform.localRotation = Quaternion.Euler(Vector3.zero);
			return true;
		}
		else
		{
			return false;
		}
	}

	public void ReadyToRemove()
	{
		isReadyToRemove = true;

		// The flag is set first. If the tile was already in remove mode, ClearRemoveState resets
		// the flag and turns the mode off, so a second press of the remove button toggles it back.
		if (ClearRemoveState() == true)
		{
			return;
		}

		btnReady.parent.gameObject.SetActive(true);
		deleteDark.gameObject.SetActive(true);
		deleteDark.color = new Color(0, 0, 0, 0);
		// The dark overlay fades from transparent to half-opaque over 0.5 s.
		deleteDark.DOColor(new Color(0, 0, 0, 0.5f), 0.5f);

		transform.localRotation = Quaternion.Euler(0, 0, 7);
		// The tile starts at +7 degrees and swings to -7 and back every 0.125 s, looping until a
		// DOTween.Kill on this transform.
		transform.DOLocalRotate(new Vector3(0, 0, -7), 0.125f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

		btnReady.gameObject.SetActive(true);
		btnRemove.gameObject.SetActive(false);
	}

	public void BtnReadyClick()
	{
		// Only one tile shows its remove button at a time; the previously armed tile goes back to
		// its ready button.
		if (mapSelectionManager.readyToRemoveItem != null)
		{
			mapSelectionManager.readyToRemoveItem.SetToReayRemoveState();
		}

		mapSelectionManager.readyToRemoveItem = this;

		btnReady.gameObject.SetActive(false);
		btnRemove.gameObject.SetActive(true);
	}

	public void SetToReayRemoveState()
	{
		btnReady.gameObject.SetActive(true);
		btnRemove.gameObject.SetActive(false);
	}

	public void Remove()
	{
		DOTween.Kill(transform);
		// Detaching the tile empties its slot at once, and RemoveSaveMap relies on that empty slot
		// to find the gap.
		transform.parent = null;
		DestroyObject(gameObject);

		mapSelectionManager.RemoveSaveMap(mapID);
	}
}
