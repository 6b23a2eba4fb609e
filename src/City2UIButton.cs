/*
 * Base screen button. It tracks whether it is on screen and toggles its child renderers and a
 * touch gate on Show and Hide. While the gate is open, a touch-and-release reported by a
 * DPRaycastReceiver raises OnUIButtonTonch with the button's type. A hint pulse tween can run
 * while the button is shown.
 */
using UnityEngine;
using ZenvoRix;
using DG.Tweening;

public class City2UIButton : MonoBehaviour
{
	[SerializeField]
	private UIButtonType type;

	public System.Action<UIButtonType> OnUIButtonTonch;

	private Renderer[] renderers;
	
	private Tweener scaleTweener;
	
	private bool enableTouch = true;

	public UIButtonType Type {
		get {
			return this.type;
		}
	}

	/// <summary>
	/// Child renderers are looked up once, on first access, and cached.
	/// </summary>
	private Renderer[] Renderers {
		get {
			if (this.renderers == null) {
				this.renderers = GetComponentsInChildren<Renderer>();
			}

			return this.renderers;
		}
	}

	public bool InScreen { get; private set; }

	protected virtual void Start()
	{
		DPRaycastReceiver raycastReceiver = GetComponent<DPRaycastReceiver>();

		// Without a DPRaycastReceiver on the same object, taps never arrive, and only
		// TouchByAndroidBackButton can press the button.
		if (raycastReceiver != null) {
			raycastReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;
		}
	}

	public void ShowHint(float delay)
	{
		if (InScreen) {
			// Pulses between scale 1 and 1.2 every 0.5 s indefinitely. It is skipped while the
			// button is hidden. Calling it again stops the earlier pulse first.
			StopHint();
			scaleTweener = transform.DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
		}
	}
	
	public void StopHint()
	{
		if (scaleTweener != null && scaleTweener.IsPlaying()) {
			// Kill(false) stops the tween without completing it, so the scale is then reset to 1
			// directly.
			scaleTweener.Kill(false);
		}
		
		transform.localScale = Vector3.one;
	}
	
	protected virtual void OnDestroy()
	{
		StopHint();
	}

	private void HandleOnTouchAndRelease(DPRaycastHit touch)
	{
		if (enableTouch) {
			OnButtonTouch();
		}
	}

	protected virtual void OnButtonTouch()
	{
		if (this.OnUIButtonTonch != null) {
			this.OnUIButtonTonch(this.type);
		}
		AdsManager2.Instance.playPlaqueAds(null, "", AdsManager2.PLAQUE_TYPE_INDEX.PLAQUE_INDEX4);
	}
	
	/// <summary>
	/// Skips the enableTouch gate that screen taps must pass.
	/// </summary>
	public void TouchByAndroidBackButton()
	{
		OnButtonTouch();
	}

	public virtual void Show()
	{
		this.InScreen = true;

		this.ShowButtonEffect();
		
		this.ToggleCollider(true);
	}

	protected virtual void ShowButtonEffect()
	{
		foreach (Renderer r in this.Renderers) {
			r.enabled = true;
		}
	}

	public virtual void Hide()
	{
		this.InScreen = false;

		this.HideButtonEffect();
		
		this.ToggleCollider(false);
		
		StopHint();
	}
	
	protected virtual void HideButtonEffect()
	{
		foreach (Renderer r in this.Renderers) {
			r.enabled = false;
		}
	}
	
	/// <summary>
	/// Only flips the flag checked in HandleOnTouchAndRelease; no collider component is changed.
	/// </summary>
	public void ToggleCollider(bool on)
	{
		enableTouch = on;
	}
}
