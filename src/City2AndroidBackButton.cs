using UnityEngine;

/// <summary>
/// Created on first use and kept across scene loads. Raises OnAndroidBackButtonTouch when the
/// back key (Escape) is pressed.
/// </summary>
public class City2AndroidBackButton : MonoBehaviour
{
	static City2AndroidBackButton instance;

	public event System.Action OnAndroidBackButtonTouch;

	public static City2AndroidBackButton Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject buttonObject = new GameObject("City2AndroidBackButton");
				DontDestroyOnLoad(buttonObject);
				instance = buttonObject.AddComponent<City2AndroidBackButton>();
			}
			return instance;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && OnAndroidBackButtonTouch != null)
		{
			OnAndroidBackButtonTouch();
		}
	}
}
