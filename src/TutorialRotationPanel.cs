using UnityEngine;

/// <summary>
/// Overlay that explains rotating the town. It is in screen while its object is active.
/// </summary>
public class TutorialRotationPanel : MonoBehaviour
{
	public bool InScreen {
		get {
			return this.gameObject.activeInHierarchy;
		}
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
	}
}
