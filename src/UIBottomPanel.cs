using UnityEngine;

/// <summary>
/// A panel at the bottom of the screen with a tab icon. Moved up (Show) it is usable; resting or
/// hidden it is not.
/// </summary>
public class UIBottomPanel : UIPanel
{
	[SerializeField]
	protected SpriteRenderer tabIconSpriteRenderer;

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
