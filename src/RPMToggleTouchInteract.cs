using UnityEngine;

/// <summary>
/// A prop that switches on and off with each touch. It takes no touch until the subclass calls
/// EnableInteract.
/// </summary>
public abstract class RPMToggleTouchInteract : RPMTouchInteract
{
	/// <summary>Raised after each switch, with the new state.</summary>
	public event System.Action<bool> OnToggle;

	protected bool on;

	protected override void DoTouchInteract()
	{
		DisableInteract();
		on = !on;

		if (on)
		{
			DoToggleOnInteract();
		}
		else
		{
			DoToggleOffInteract();
		}

		if (OnToggle != null)
		{
			OnToggle(on);
		}
	}

	protected abstract void DoToggleOnInteract();

	protected abstract void DoToggleOffInteract();
}
