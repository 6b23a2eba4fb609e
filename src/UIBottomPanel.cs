using UnityEngine;
using ZenvoRix;

/// <summary>
/// A panel at the bottom of the screen with a tab icon. A tap on the tab moves it up (Show), where
/// it is usable, or back down (Normal); resting or hidden it is not usable.
/// </summary>
public class UIBottomPanel : UIPanel
{
	[SerializeField]
	protected SpriteRenderer tabIconSpriteRenderer;

	public override void Initialize()
	{
		base.Initialize();

		DPRaycastReceiver tabReceiver = this.tabIconSpriteRenderer.GetComponent<DPRaycastReceiver>();

		if (tabReceiver != null) {
			tabReceiver.OnTouchAndRelease += HandleOnTabTouch;
		}
	}

	private void HandleOnTabTouch(DPRaycastHit hit)
	{
		if (this.CurrentState == UIPanelState.Normal) {
			ShowPanel(true, false);
		} else if (this.CurrentState == UIPanelState.Show) {
			MoveBack(0.0f);
		}
	}

	protected override void OnStateChanged(UIPanelState state)
	{
		if (state == UIPanelState.Show) {
			DoSpecialWhenMoveUp();

			EnablePanel();
		} else {
			DisablePanel();
		}
	}

	protected virtual void DoSpecialWhenMoveUp()
	{
	}

	protected virtual void EnablePanel()
	{
	}

	protected virtual void DisablePanel()
	{
	}
}
