using UnityEngine;

/// <summary>
/// The tutorials' overlay. rpmMask is a full-screen blocker that keeps touches away while a
/// tutorial plays a scripted scene.
/// </summary>
public class TutorialPanel : MonoBehaviour
{
	public GameObject rpmMask;

	public static TutorialPanel Instance { get; private set; }

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy(this.gameObject);
		}
	}

	void OnDestroy()
	{
		if (Instance == this) {
			Instance = null;
		}
	}
}
