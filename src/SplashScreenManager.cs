/*
 * Runs the splash screen. Awake hides the logo and start button, picks the logo variant for the
 * device language and prepares the tile materials; Start then plays an intro coroutine that drops
 * the logo and raises the button with tweens. Pressing start hides them, and a one-shot callback
 * stored in coroutineFinishAction then slides both cameras up; going back slides them down and
 * replays the intro. The static isTweening flag blocks input while any of these sequences runs,
 * and movedUp records which camera position is current.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SplashScreenManager : MonoBehaviour
{
	/// <summary>
	/// x is the lower (splash) y and y is the upper y: MoveDownCamera tweens to x and MoveUpCamera
	/// tweens to y.
	/// </summary>
	[SerializeField]
	private Vector2 sceneCameraY;
	/// <summary>
	/// Same x/y meaning as sceneCameraY; Awake also places mapUI at uiCameraY.y.
	/// </summary>
	[SerializeField]
	private Vector2 uiCameraY;
	[SerializeField]
	private string sceneCameraName;
	/// <summary>
	/// Found by name in Awake rather than assigned in the inspector.
	/// </summary>
	private Transform sceneCamera;
	[SerializeField]
	private Transform uiCamera;
	
	[SerializeField]
	private Transform logo;
	[SerializeField]
	private Transform[] logoLanguages;
	/// <summary>
	/// Holds the inspector fallback until Awake replaces it with the matched language object and
	/// then with that object's LOGO_2 child.
	/// </summary>
	[SerializeField]
	private Transform currentLogoLanguage;
	
	[SerializeField]
	private Transform btnStart;

	[SerializeField]
	private Transform mapUI;
	[SerializeField]
	private Transform startUI;
	[SerializeField]
	private MapSelectionManager mapSelectionManager;

	[SerializeField]
	private AutoFitScreen[] autoFitScreens;
	[SerializeField]
	private GameObject testModeTool;
	
	[SerializeField]
	private Material[] tileMaterial;
	[SerializeField]
	private Material splashScreenTileMaterial;
	[SerializeField]
	private Shader splashScreenTileMaterialShader;

	[SerializeField]
	private bool disableMainScreenOverlay;

	[SerializeField]
	private ZenvoRix.SoundPlayer soundPlayer;
	
	/// <summary>
	/// Runs once when ShowPlayButton or HidePlayButton finishes, then is cleared.
	/// </summary>
	private System.Action coroutineFinishAction;
	
	private Vector3 initLogoPos;
	private Vector3 initBtnStartPos;

	private bool movedUp = false;
	/// <summary>
	/// Static so other scripts can read IsTweening. It is set when a sequence starts and cleared
	/// when that sequence ends.
	/// </summary>
	private static bool isTweening = false;
	public static bool IsTweening { get { return isTweening; } }

	/// <summary>
	/// Stops running tweens on these transforms and removes the back-button handler added in Start.
	/// </summary>
	void OnDestroy()
	{
		logo.DOKill();
		btnStart.DOKill();
		uiCamera.DOKill();
		sceneCamera.DOKill();
		CleanAndroidBackButton();
	}

	void Awake()
	{
		// Captured before any tween moves them, so every intro ends at these positions.
		initLogoPos = logo.localPosition;
		initBtnStartPos = btnStart.localPosition;
		
		sceneCamera = GameObject.Find(sceneCameraName).transform;
		btnStart.gameObject.SetActive(false);
		logo.gameObject.SetActive(false);
		
		for (int i = 0; i < autoFitScreens.Length; i++)
		{
			autoFitScreens[i].SetPosition(autoFitScreens[i].PositionInView);
		}
		
		mapUI.transform.localPosition = new Vector3(
			mapUI.transform.localPosition.x,
			uiCameraY.y,
			mapUI.transform.localPosition.z
		);

		InitializeMainScreenOverlay();

		splashScreenTileMaterial.shader = splashScreenTileMaterialShader;
		for (int i = 0; i < tileMaterial.Length; i++)
		{
			tileMaterial[i].SetColor("_TintColor", Color.white);
		}
		
		string language = DPCrossPromotion.CsLanguageHelper.GetLanguage().ToString();
		for (int i = 0; i < logoLanguages.Length; i++)
		{
			// Matches when the language text contains the object's name; the first match wins, and
			// with no match the inspector value is kept.
			if (language.IndexOf(logoLanguages[i].name) >= 0)
			{
				currentLogoLanguage = logoLanguages[i];
				break;
			}
		}
		// Shows the language group, then switches to its LOGO_2 child and hides it until the intro
		// scales it up from zero.
		currentLogoLanguage.gameObject.SetActive(true);
		currentLogoLanguage = currentLogoLanguage.FindChild("LOGO_2");
		currentLogoLanguage.gameObject.active = false;
	}
	
	// Use this for initialization
	void Start()
	{
		Application.targetFrameRate = 60;

		ListenAndroidBackButton();
		
		mapUI.gameObject.SetActive(true);
		startUI.gameObject.SetActive(true);
		City2MusicPlayer.PlayMusic(MusicType.SplashScreen);
		// Set before the coroutine starts, so button presses during the 0.3s delay are ignored.
		isTweening = true;
		StartCoroutine(ShowPlayButton());

		GameObject go = new GameObject();
		go.AddComponent<TextMesh>();
		go.GetComponent<TextMesh> ().text = "城市建造模拟器";
		go.GetComponent<TextMesh> ().font = (Font)Resources.GetBuiltinResource (typeof(Font), "YaHei-Asap.ttf");
		go.GetComponent<TextMesh> ().fontSize = 32;
		go.transform.position = logo.localPosition - new Vector3(10, -11, 0);

	}

	private void InitializeMainScreenOverlay()
	{
		testModeTool.SetActive(false);

		// When the overlay is disabled, the mute states and the test-mode subscription are left
		// untouched.
		if (disableMainScreenOverlay)
			return;

		City2Connector connector = new City2Connector();
		
		CsMainScreenOverlay.Initialize(connector);
		
		// Mute is the inverse of the connector's enabled flags.
		ZenvoRix.SoundPlayer.ToggleSoundsMute(!connector.GetSoundEnabled());
		ZenvoRix.SoundPlayer.ToggleMusicMute(!connector.GetMusicEnabled());

		// Subscribe to enable TestTools
		connector.OnEnableTestMode += OnEnableTestMode;
	}

	private void OnEnableTestMode()
	{
		testModeTool.SetActive(true);
		DontDestroyOnLoad(testModeTool);
	}

	private bool IsMainScreenOverlayCoverScreen()
	{
		return !disableMainScreenOverlay && CsMainScreenOverlay.IsScreenCovering();
	}

	private IEnumerator ShowPlayButton()
	{
		yield return new WaitForSeconds(0.3f);
		
		//logo
		logo.localPosition = new Vector3(logo.localPosition.x, 7f, logo.localPosition.z);
		logo.gameObject.SetActive(true);
		logo.DOKill();
		logo.DOLocalMove(initLogoPos, 1f).SetEase(Ease.OutBounce);
		currentLogoLanguage.localScale = Vector3.zero;
		currentLogoLanguage.gameObject.SetActive(true);
		currentLogoLanguage.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic, 0.1f, 0f);
		btnStart.gameObject.SetActive(true);
		btnStart.DOKill();
		btnStart.localPosition = new Vector3(
			logo.localPosition.x,
			-6f,
			logo.localPosition.z
		);
		btnStart.DOLocalMove(initBtnStartPos, 1f).SetEase(Ease.OutBounce);
		// The logo starts at y 7 and bounces down while the button rises from y -6; this 1s wait
		// matches both tween lengths.
		yield return new WaitForSeconds(1f);
		
		if (!disableMainScreenOverlay)
			CsMainScreenOverlay.AnimateInOverlay();

		isTweening = false;
		// When Start runs the intro, no action is stored, so nothing runs here.
		CoroutineFinishCallback();
	}

	private IEnumerator HidePlayButton()
	{
		if (!disableMainScreenOverlay)
			CsMainScreenOverlay.AnimateOutOverlay();

		btnStart.DOKill();
		// Reverses the intro: the button sinks to y -6 in 0.5s and the logo lifts to y 7 in 0.8s.
		// The 1s wait outlasts both before the logo is hidden.
		Vector3 endPos = new Vector3(btnStart.localPosition.x, -6f, btnStart.localPosition.z);
		btnStart.DOLocalMove(endPos, 0.5f).SetEase(Ease.OutQuart);
		logo.DOKill();
		endPos = new Vector3(logo.localPosition.x, 7f, logo.localPosition.z);
		logo.DOLocalMove(endPos, 0.8f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(1f);
		logo.gameObject.SetActive(false);
		currentLogoLanguage.localScale = Vector3.zero;
		
		CoroutineFinishCallback();
	}
	
	private void MoveUpCamera()
	{
		uiCamera.DOLocalMove(
			new Vector3(uiCamera.localPosition.x, uiCameraY.y, uiCamera.localPosition.z),
			1f
		).SetEase(Ease.Linear);
		// Only this tween clears isTweening; both camera tweens last 1s, so they end together.
		sceneCamera.DOLocalMove(
			new Vector3(sceneCamera.localPosition.x, sceneCameraY.y, sceneCamera.localPosition.z),
			1f
		).SetEase(Ease.Linear).OnComplete(
			() =>
			{
				isTweening = false;
			}
		);
	}
	
	private void MoveDownCamera()
	{
		uiCamera.DOLocalMove(
			new Vector3(uiCamera.localPosition.x, uiCameraY.x, uiCamera.localPosition.z),
			1f
			).SetEase(Ease.Linear);
		// isTweening stays true here; ShowPlayButton clears it after the 1.2s delay plus its own
		// 1.3s.
		sceneCamera.DOLocalMove(
			new Vector3(sceneCamera.localPosition.x, sceneCameraY.x, sceneCamera.localPosition.z),
			1f
			).SetEase(Ease.Linear);
	}
	
	private void CoroutineFinishCallback()
	{
		if (coroutineFinishAction != null)
		{
			coroutineFinishAction();
		}
		// Cleared after the call, so each stored action runs only once.
		coroutineFinishAction = null;
	}
	
	public void BtnStartClick()
	{
		if (isTweening || IsMainScreenOverlayCoverScreen())
			return;
		
		soundPlayer.Play("Play");
		// While either tutorial is unfinished, the first map opens directly, with no camera move
		// and no change to isTweening.
		if (!TutorialManager.IsBMFinished)
		{
			mapSelectionManager.TutorialSelectFirstMap();
			return;
		}
		else if (!TutorialManager.IsAnimalFinished)
		{
			mapSelectionManager.TutorialSelectFirstMap();
			return;
		}
		// Stays true through HidePlayButton and MoveUpCamera until the scene-camera tween
		// completes.
		isTweening = true;
		movedUp = true;
		coroutineFinishAction = MoveUpCamera;
		StartCoroutine(HidePlayButton());
	}
	
	public void BtnBackClick()
	{
		if (isTweening || IsMainScreenOverlayCoverScreen() || mapSelectionManager.IsTweening)
			return;
		isTweening = true;
		movedUp = false;
		MoveDownCamera();
		
		// The 1.2s delay lets the 1s camera tween finish before the intro replays.
		StartCoroutine(
			City2Utils.DelayRun(
				() =>
				{
					StartCoroutine(ShowPlayButton());
				},
				1.2f
			)
		);
	}

	private void ListenAndroidBackButton()
	{
		City2AndroidBackButton.Instance.OnAndroidBackButtonTouch += OnAndroidBackButton;
	}

	private void CleanAndroidBackButton()
	{
		City2AndroidBackButton.Instance.OnAndroidBackButtonTouch -= OnAndroidBackButton;
	}

	private void OnAndroidBackButton()
	{
		if (isTweening || IsMainScreenOverlayCoverScreen())
			return;

		// On the splash view, back quits the application; on the map view, it behaves like the
		// back button.
		if (movedUp == false) 
		{
			Debug.Log("Application quit");
			Application.Quit();
		}
		else
		{
			BtnBackClick();
		}
	}
}
