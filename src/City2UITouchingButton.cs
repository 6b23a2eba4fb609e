/*
 * Adds press-and-hold to the screen button. Each touch-down from the global DPTouchEventSender is
 * raycast against this button, and a hit starts tracking that finger and swaps in the touching
 * sprite. While the hold lasts, Update raises OnUIButtonTouching every frame after a short delay.
 * The hold ends when that finger lifts, drifts too far, or the button is hidden. Ordinary taps
 * still go through the base class.
 */
using UnityEngine;

public class City2UITouchingButton : City2UIButton
{
	[SerializeField]
	private Sprite toucingSprite;
	
	public System.Action<UIButtonType> OnUIButtonTouching;
	
	/// <summary>
	/// Finger holding the button; null when no hold is in progress.
	/// </summary>
	private int? fingerId;
	
	private SpriteRenderer spriteRender;
	
	private Sprite normalSprite;
	
	private Vector2 touchPosition;
	
	private float touchingDelay;
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		
		InitializeToucing();
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		
		
		if (ZenvoRix.DPTouchEventSender.Instance != null) {
			ZenvoRix.DPTouchEventSender.Instance.OnTouchDown -= HandleOnTouchDown;
			ZenvoRix.DPTouchEventSender.Instance.OnTouchUp -= HandleOnTouchUp;
		}
	}
	
	private void InitializeToucing()
	{
		ZenvoRix.DPTouchEventSender.Instance.OnTouchDown += HandleOnTouchDown;
		ZenvoRix.DPTouchEventSender.Instance.OnTouchUp += HandleOnTouchUp;
		
		spriteRender = GetComponentInChildren<SpriteRenderer>();
		normalSprite = spriteRender.sprite;
		// Without a serialized touching sprite, the normal sprite is reused, so the look does not
		// change on press.
		toucingSprite = (toucingSprite == null) ? normalSprite : toucingSprite;
	}

	private void HandleOnTouchUp (ZenvoRix.DPTouch touch)
	{
		// Touch-ups from other fingers leave the hold alone.
		if (fingerId.HasValue && fingerId.Value == touch.fingerId) {
			StopTouching();
		}
		AdsManager2.Instance.playFullVideoAds (null, "", 11);
	}

	private void HandleOnTouchDown (ZenvoRix.DPTouch touch)
	{
		// Only one finger is tracked at a time. Further touch-downs are ignored until it is
		// released. A hidden button starts no hold.
		if (fingerId.HasValue == false) {
			if (InScreen && TouchOnCollider(touch.touchPosition)) {
				StartTouching(touch);
			}
		}
	}

	public override void Hide()
	{
		base.Hide();
		
		// A hold in progress ends with the button.
		if (fingerId.HasValue) {
			StopTouching();
		}
	}
	
	private bool TouchOnCollider(Vector3 position)
	{
		bool onThisButton = false;
		
		
		
		// Casts with no layer mask and takes the nearest hit, which counts only if that collider's
		// own GameObject carries this component.
		Ray ray = City2UI.Instance.UICamera.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit)) {
			if (hit.collider.GetComponent<City2UITouchingButton>() == this) {
				onThisButton = true;
			}
		}
		
		return onThisButton;
	}
	
	private void StartTouching(ZenvoRix.DPTouch touch)
	{
		fingerId = touch.fingerId;
		spriteRender.sprite = toucingSprite;
		touchPosition = touch.touchPosition;
		// The first held-press event waits until this countdown, reduced by Time.deltaTime each
		// frame, reaches zero or below.
		touchingDelay = 0.05f;
	}
	
	private void StopTouching()
	{
		fingerId = null;
		spriteRender.sprite = normalSprite;
		AdsManager2.Instance.playPlaqueAds (null, "", AdsManager2.PLAQUE_TYPE_INDEX.PLAQUE_INDEX2);
	}
	
	private void Update()
	{
		if (fingerId.HasValue) {
			if (touchingDelay > 0.0f) {
				touchingDelay -= Time.deltaTime;
			} else {
				if (OnUIButtonTouching != null) {
					OnUIButtonTouching(this.Type);
				}
			}
			
			// Drift is measured as a fraction of screen height: on a 1080-pixel-high screen,
			// moving more than 54 pixels (0.05 × 1080) from the start point ends the hold.
			float offset = Vector2.Distance(ZenvoRix.DPInput.GetTouch(fingerId.Value).touchPosition, touchPosition) / Screen.height;
			
			if (offset > 0.05f) {
				StopTouching();
			}
		}
	}
}
