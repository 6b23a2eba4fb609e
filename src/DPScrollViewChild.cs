/*
 * Forwards touches on this child's raycast receiver to the scroll view's OnTouch, so dragging a
 * child also scrolls the view.
 */
using UnityEngine;
using ZenvoRix;

public class DPScrollViewChild : MonoBehaviour
{
	#region Parameters Settings
	[SerializeField]
	public DPScrollView dpScrollView;
	[SerializeField]
	public DPRaycastReceiver dpRaycastReceiver;
	#endregion
	
	#region Component Lifecycle Callbacks
	void Start()
	{
		if(dpRaycastReceiver == null)
		{
			dpRaycastReceiver = GetComponent<DPRaycastReceiver>();
		}
		dpRaycastReceiver.OnTouch += dpScrollView.OnTouch;
	}
	#endregion
}
