using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

/// <summary>
/// An animal, either a copy shown on the animal bar (IsUICopy) or its partner on the map; the two
/// are bound to each other. Holds the animal's helpers and state machine.
/// </summary>
public class City2Animal : City2Charactor
{
	/// <summary>
	/// Raised when an item is attached to or leaves one of the animal's attach points.
	/// </summary>
	public System.Action OnAttachedItemUpdate;

	/// <summary>
	/// Raised when the animal is pulled out of the animal bar.
	/// </summary>
	public System.Action OnDragAnimalFromUI;

	/// <summary>
	/// Set on low-quality devices so the next reset puts the animal on a random spot.
	/// </summary>
	[HideInInspector]
	public bool randomPositionForLowDevice;

	[System.NonSerialized]
	private City2AnimalFSMHelper animalFSMHelper;
	[System.NonSerialized]
	private AnimalBoatPathFindingHelper animalBoatPathFindingHelper;

	private City2AnimalTransformHelper transformHelper;
	private City2AnimalUIHelper animalUIHelper;
	private AnimalRenderHelper renderHelper;
	private AnimalSpeechBubble animalSpeechBubble;
	private AnimalUIStateSpriteHelper animalUIStateSpriteHelper;
	private RPMAnimal rpmAnimal;
	private DPDragOnPlane dpDrag;
	private DPRaycastReceiver touchReceiver;
	private AnimalAttachPoint[] animalAttachPoints;
	private AnimalSoundHelper soundHelper;
	private AnimalAnimationPlayer animationPlayer;
	private AnimalBoatObjectHelper animalBoatObjectHelper;

	/// <summary>
	/// The attach points that hold what the animal carries in its hands.
	/// </summary>
	[SerializeField]
	private AnimalAttachPoint[] handAttachPoints = new AnimalAttachPoint[0];

	private City2Animal boundUiOrSceneAnimal;
	private int indexOfCurrentType;
	private Transform orignalParent;
	private bool invisibleEventEnabled = true;

	#region Helpers

	public City2AnimalFSMHelper AnimalFSMHelper
	{
		get
		{
			if (animalFSMHelper == null)
			{
				animalFSMHelper = new City2AnimalFSMHelper(this);
				charactorFSMHelper = animalFSMHelper;
			}

			return animalFSMHelper;
		}
	}

	public AnimalBoatPathFindingHelper AnimalBoatPathFindingHelper
	{
		get
		{
			if (animalBoatPathFindingHelper == null)
			{
				animalBoatPathFindingHelper = new AnimalBoatPathFindingHelper(this);
			}

			return animalBoatPathFindingHelper;
		}
	}

	public City2AnimalTransformHelper TransformHelper
	{
		get
		{
			if (transformHelper == null)
			{
				transformHelper = GetComponent<City2AnimalTransformHelper>();
			}

			return transformHelper;
		}
	}

	public City2AnimalUIHelper AnimalUIHelper
	{
		get
		{
			if (animalUIHelper == null)
			{
				animalUIHelper = GetComponent<City2AnimalUIHelper>();
			}

			return animalUIHelper;
		}
	}

	public AnimalRenderHelper RenderHelper
	{
		get
		{
			if (renderHelper == null)
			{
				renderHelper = GetComponent<AnimalRenderHelper>();
			}

			return renderHelper;
		}
	}

	public AnimalSpeechBubble AnimalSpeechBubble
	{
		get
		{
			if (animalSpeechBubble == null)
			{
				animalSpeechBubble = GetComponentInChildren<AnimalSpeechBubble>(true);
			}

			return animalSpeechBubble;
		}
	}

	/// <summary>
	/// Null when the animal has no bar sprites.
	/// </summary>
	public AnimalUIStateSpriteHelper AnimalUIStateSpriteHelper
	{
		get
		{
			if (animalUIStateSpriteHelper == null)
			{
				animalUIStateSpriteHelper = GetComponentInChildren<AnimalUIStateSpriteHelper>(true);
			}

			return animalUIStateSpriteHelper;
		}
	}

	public RPMAnimal RpmAnimal
	{
		get
		{
			if (rpmAnimal == null)
			{
				rpmAnimal = GetComponent<RPMAnimal>();
			}

			return rpmAnimal;
		}
	}

	public DPDragOnPlane DpDrag
	{
		get
		{
			if (dpDrag == null)
			{
				dpDrag = GetComponent<DPDragOnPlane>();
			}

			return dpDrag;
		}
	}

	public DPRaycastReceiver TouchReceiver
	{
		get
		{
			if (touchReceiver == null)
			{
				touchReceiver = GetComponent<DPRaycastReceiver>();
			}

			return touchReceiver;
		}
	}

	/// <summary>
	/// Hidden points are included.
	/// </summary>
	public AnimalAttachPoint[] AnimalAttachPoints
	{
		get
		{
			if (animalAttachPoints == null)
			{
				animalAttachPoints = GetComponentsInChildren<AnimalAttachPoint>(true);
			}

			return animalAttachPoints;
		}
	}

	public AnimalSoundHelper SoundHelper
	{
		get
		{
			if (soundHelper == null)
			{
				soundHelper = GetComponentInChildren<AnimalSoundHelper>(true);
			}

			return soundHelper;
		}
	}

	public AnimalAnimationPlayer AnimationPlayer
	{
		get
		{
			if (animationPlayer == null)
			{
				animationPlayer = GetComponentInChildren<AnimalAnimationPlayer>(true);
			}

			return animationPlayer;
		}
	}

	/// <summary>
	/// Null when the animal has no boat.
	/// </summary>
	public AnimalBoatObjectHelper AnimalBoatObjectHelper
	{
		get
		{
			if (animalBoatObjectHelper == null)
			{
				animalBoatObjectHelper = GetComponentInChildren<AnimalBoatObjectHelper>(true);
			}

			return animalBoatObjectHelper;
		}
	}

	#endregion

	#region State

	public City2Building BoundBuilding { get; set; }

	/// <summary>
	/// The bus the animal waits for or rides.
	/// </summary>
	public City2Charactor BoundCharactor { get; set; }

	/// <summary>
	/// The bar copy of a map animal, or the map animal of a bar copy.
	/// </summary>
	public City2Animal BoundUiOrSceneAnimal
	{
		get { return boundUiOrSceneAnimal; }
	}

	/// <summary>
	/// Which of the copies of its type this animal is; it also picks the texture variant.
	/// </summary>
	public int IndexOfCurrentType
	{
		get { return indexOfCurrentType; }
	}

	public bool IgnoreCameraDistanceScaling { get; set; }

	public bool IsBeingDragged
	{
		get { return DpDrag != null && DpDrag.userDragging; }
	}

	/// <summary>
	/// True while the animal is out of the main camera's view and the invisible event is on: it
	/// then reaches each node in one step.
	/// </summary>
	public bool FastMoveInVisible
	{
		get { return invisibleEventEnabled && !IsInMainCameraView(); }
	}

	/// <summary>
	/// The finger that drags the animal's bar copy.
	/// </summary>
	public int CurrentTouchID { get; set; }

	#endregion

	protected virtual void Awake()
	{
		animalFSMHelper = new City2AnimalFSMHelper(this);
		charactorFSMHelper = animalFSMHelper;
		animalBoatPathFindingHelper = new AnimalBoatPathFindingHelper(this);
		GetComponent<AnimalSleepMaskHelper>().InitializeSleepMaskHelper(this);

		for (int i = 0; i < AnimalAttachPoints.Length; i++)
		{
			AnimalAttachPoints[i].OnAttach += SendAttachedItemUpdate;
			AnimalAttachPoints[i].OnDettach += SendAttachedItemUpdate;
		}
	}

	/// <summary>
	/// Another animal's trigger reached this one: on the title screen the two meet and wave.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		City2CharactorTriggerHelper triggerHelper = other.GetComponent<City2CharactorTriggerHelper>();

		if (triggerHelper != null && triggerHelper.Charactor != this && triggerHelper.Charactor is City2Animal)
		{
			SplashScreenAnimal.AnimalMeet(this, (City2Animal)triggerHelper.Charactor);
		}
	}

	private void SendAttachedItemUpdate()
	{
		if (OnAttachedItemUpdate != null)
		{
			OnAttachedItemUpdate();
		}
	}

	private bool IsInMainCameraView()
	{
		Camera camera = Camera.main;

		if (camera == null)
		{
			return true;
		}

		Vector3 viewportPoint = camera.WorldToViewportPoint(transform.position);

		return viewportPoint.z > 0 && viewportPoint.x >= 0 && viewportPoint.x <= 1 && viewportPoint.y >= 0 && viewportPoint.y <= 1;
	}

	#region Configuration

	/// <summary>
	/// Puts the map animal under its parent at pos and binds it and its bar copy to each other.
	/// </summary>
	public void InitializeAnimalAllConfigurationInScene(Transform parent, Vector3 pos, City2Animal uiAnimal, DPPlaneController planeController, City2CharactorObjectPool objectPool, int maxCountOnSameTile, int maxCountOnDifferentTile, City2CameraController cameraController)
	{
		orignalParent = parent;
		transform.SetParent(parent);
		transform.position = pos;

		boundUiOrSceneAnimal = uiAnimal;
		uiAnimal.boundUiOrSceneAnimal = this;

		DpDrag.planeController = planeController;
		TransformHelper.SetAnimalMoveMaxCount(maxCountOnSameTile, maxCountOnDifferentTile);
	}

	/// <summary>
	/// Readies the animal for a role-play room: lit as inside, at the room's size, draggable as a
	/// role-play item, at rest unless it is still walking in.
	/// </summary>
	public void InitializeAnimalInRPM()
	{
		SetColorMode(ColorMode.InHouse);
		AnimalSpeechBubble.StopSpeechBubble();
		IgnoreCameraDistanceScaling = true;
		transform.localScale = Vector3.one * RolePlayScene.CurrentHouse.ItemScale;

		RpmAnimal.enabled = true;
		RpmAnimal.Initialize(DpDrag.planeController);

		if (AnimalFSMHelper.FsmSystem.CurrentStateID != (int)Animal_State.EnterRPM)
		{
			AnimalFSMHelper.SetTransitionStateID(CharactorState.RPMIdle);
		}
	}

	public void SetAnimalIndexInCurrentType(int index)
	{
		indexOfCurrentType = index;
		RenderHelper.Initialize(index);
	}

	public void SetAnimalToOrignalParent()
	{
		transform.SetParent(orignalParent);
	}

	public void SetColorMode(ColorMode mode)
	{
		RenderHelper.SetColorMode(mode);
	}

	public void ToggleAnimalGrey(bool on)
	{
		SetColorMode(on ? ColorMode.Grey : ColorMode.Normal);
	}

	/// <summary>
	/// The collider on the animal itself, which touches and drags hit.
	/// </summary>
	public void ToggleCollider(bool on)
	{
		Collider animalCollider = GetComponent<Collider>();

		if (animalCollider != null)
		{
			animalCollider.enabled = on;
		}
	}

	/// <summary>
	/// The trigger that zebras, buses and vehicles see.
	/// </summary>
	public void EnableTrigger()
	{
		ToggleTrigger(true);
	}

	public void DisableTrigger()
	{
		ToggleTrigger(false);
	}

	private void ToggleTrigger(bool on)
	{
		City2CharactorTriggerHelper triggerHelper = GetComponentInChildren<City2CharactorTriggerHelper>(true);

		if (triggerHelper != null)
		{
			triggerHelper.GetComponent<Collider>().enabled = on;
		}
	}

	public void EnableAnimalInvisibleEvent()
	{
		invisibleEventEnabled = true;
	}

	public void DisableAnimalInvisibleEvent()
	{
		invisibleEventEnabled = false;
	}

	#endregion

	#region Attached Items

	public void ToggleEnableAttachPoint(bool on)
	{
		for (int i = 0; i < AnimalAttachPoints.Length; i++)
		{
			AnimalAttachPoints[i].ToggleEnable(on);
		}
	}

	public void ToggleEnableHandAttachPoints(bool on)
	{
		for (int i = 0; i < handAttachPoints.Length; i++)
		{
			handAttachPoints[i].ToggleEnable(on);
		}
	}

	public void ShowItemsInHand()
	{
		for (int i = 0; i < handAttachPoints.Length; i++)
		{
			ToggleAttachedItem(handAttachPoints[i], true);
		}
	}

	public void HideItemsInHand()
	{
		for (int i = 0; i < handAttachPoints.Length; i++)
		{
			ToggleAttachedItem(handAttachPoints[i], false);
		}
	}

	public void ShowItemOnHead()
	{
		ToggleItemOnHead(true);
	}

	public void HideItemOnHead()
	{
		ToggleItemOnHead(false);
	}

	private void ToggleItemOnHead(bool on)
	{
		for (int i = 0; i < AnimalAttachPoints.Length; i++)
		{
			if (AnimalAttachPoints[i] is AnimalHeadAttachPoint)
			{
				ToggleAttachedItem(AnimalAttachPoints[i], on);
			}
		}
	}

	private void ToggleAttachedItem(AttachPoint point, bool on)
	{
		if (point.HasItem())
		{
			MonoBehaviour item = point.AttachedObject as MonoBehaviour;

			if (item != null)
			{
				item.gameObject.SetActive(on);
			}
		}
	}

	/// <summary>
	/// The type of item on each attach point that holds one.
	/// </summary>
	public Dictionary<AnimalAttachPointType, RPMItemType> GetAttachedItem()
	{
		Dictionary<AnimalAttachPointType, RPMItemType> items = new Dictionary<AnimalAttachPointType, RPMItemType>();

		for (int i = 0; i < AnimalAttachPoints.Length; i++)
		{
			if (AnimalAttachPoints[i].HasItem())
			{
				RPMItem item = AnimalAttachPoints[i].AttachedObject as RPMItem;

				if (item != null && !items.ContainsKey(AnimalAttachPoints[i].Type))
				{
					items.Add(AnimalAttachPoints[i].Type, item.ItemType);
				}
			}
		}

		return items;
	}

	/// <summary>
	/// Puts the boat of the animal's type under it, the first time it rides.
	/// </summary>
	public void AttachAnimalBoatObject()
	{
		GameObject boatPrefab;

		if (AnimalBoatObjectHelper == null && City2ObjectHelper.TryGetAttachableVehicleByType(Type, out boatPrefab))
		{
			GameObject boat = Instantiate(boatPrefab);
			boat.transform.SetParent(transform, false);
			boat.transform.localPosition = Vector3.zero;
			boat.transform.localRotation = Quaternion.identity;
		}
	}

	#endregion
}
