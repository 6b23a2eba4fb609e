using UnityEngine;
using ZenvoRix;

/// <summary>
/// A prop of role-play mode that does something when touched. After a touch it waits touchDelay
/// seconds before it takes the next one.
/// </summary>
public abstract class RPMTouchInteract : MonoBehaviour
{
	/// <summary>Raised after each touch has been handled.</summary>
	public event System.Action OnTouch;

	[SerializeField]
	protected float touchDelay = 0;

	/// <summary>Where the prop is touched; the receiver on its own object when not set.</summary>
	[SerializeField]
	private DPRaycastReceiver touchReceiver;

	private bool interactEnabled = true;

	protected void Awake()
	{
		DPRaycastReceiver receiver = touchReceiver != null ? touchReceiver : GetComponent<DPRaycastReceiver>();
		if (receiver != null)
		{
			receiver.OnTouch += HandleOnTouch;
		}
		DoInitialize();
	}

	private void HandleOnTouch(DPRaycastHit hit)
	{
		if (!interactEnabled)
		{
			return;
		}

		if (touchDelay > 0)
		{
			interactEnabled = false;
			Invoke("EnableInteract", touchDelay);
		}

		DoTouchInteract();

		if (OnTouch != null)
		{
			OnTouch();
		}
	}

	protected virtual void DoInitialize()
	{
	}

	protected abstract void DoTouchInteract();

	/// <summary>
	/// Takes touches again.
	/// </summary>
	protected void EnableInteract()
	{
		interactEnabled = true;
	}

	/// <summary>
	/// Takes no touches until EnableInteract.
	/// </summary>
	protected void DisableInteract()
	{
		interactEnabled = false;
	}
}
