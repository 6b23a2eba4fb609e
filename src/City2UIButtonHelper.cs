/*
 * Lets inspector-assigned actions respond to a button: on Awake it subscribes to the City2UIButton
 * on the same GameObject, then on each press it invokes the serialized UnityEvent followed by an
 * AdsManager2 call.
 */
using UnityEngine;
using UnityEngine.Events;

public class City2UIButtonHelper : MonoBehaviour
{
	[SerializeField]
	private UnityEvent OnUIButtonTonchHandler = null;

	private City2UIButton city2UIButton;
	
	private void Awake()
	{
		city2UIButton = GetComponent<City2UIButton>();
		
		if (city2UIButton != null) {
			city2UIButton.OnUIButtonTonch += OnUIButtonTonch;
		}
	}
	
	private void OnUIButtonTonch(UIButtonType uiButtonType)
	{
		if (OnUIButtonTonchHandler != null) {
			OnUIButtonTonchHandler.Invoke();
		}
		
		AdsManager2.Instance.playPlaqueAds (null, "", AdsManager2.PLAQUE_TYPE_INDEX.PLAQUE_INDEX4);
	}
}
