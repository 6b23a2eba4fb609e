/*
 * Drives the UI copy of an animal in the animal bar. A touch on the animal's raycast receiver
 * claims one finger. The global touch sender then reports drag frames and the release for that
 * finger, and these go through OnDraggingUIAnimal and OnTouchUpUIAnimal to the bar manager.
 * InitilaizeUIAnimal must run first: it wires the handlers and stores the camera and slot parent
 * the other methods use. A three-value state decides how drags are forwarded, and release or a
 * forced stop tweens the animal back to its slot. It also copies attached items from the bound
 * scene animal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenvoRix;
using DG.Tweening;

public class City2AnimalUIHelper : MonoBehaviour
{
    /// <summary>
    /// bForceDrag is true for drags in the FloatAnimal state and false for bar drags.
    /// </summary>
    public delegate void OnHandleDraggingUIAnimalDelegate(City2Animal animal, DPTouch dptouch, Vector3 uiPos, bool bForceDrag, bool isSingleClick);

    [SerializeField]
    private Transform sleepMaskTrans;      
    [SerializeField]
    private ParticleSystem particleSystem;

    public Transform SleepMaskTrans { get { return sleepMaskTrans; } }
    public ParticleSystem ParticleSystem { get { return particleSystem; } }

    public Vector3 DefaultUILocalScale { get; private set; }
    public Camera UICamera { get { return uiCamera; } }

    public event OnHandleDraggingUIAnimalDelegate OnDraggingUIAnimal;
    /// <summary>
    /// A plain delegate field rather than an event, so code outside this class can also assign or
    /// invoke it.
    /// </summary>
    public System.Action<City2Animal, Vector3, bool> OnTouchUpUIAnimal;
    public Action<DPTouch> OnTouchDownAnimalBar;

    /// <summary>
    /// Makes InitilaizeUIAnimal act only once per instance.
    /// </summary>
    private bool initialized = false;
    private City2Animal animal;
    private Transform uiParentTrans;

    private Camera uiCamera;
    /// <summary>
    /// Static at rest. The first drag frame moves Static to FloatBar, and only
    /// ForceStartDragUIAction sets FloatAnimal.
    /// </summary>
    private UIAnimalState currStatus;
    private float targetPosX;
    private UIAnimalsBar uiAnimalBarMgr;

    private Vector3 lastTouchWorldPosition;
    private Vector3 newTouchWorldPosition;

    private float sensitive;

    /// <summary>
    /// int.MinValue means no finger is claimed; drag and release are handled only for the claimed
    /// finger.
    /// </summary>
    private int regFingerID = int.MinValue;

    // Add global control switch to avoid event triggered when user drag the animal even when animal is exhibiting.
    private bool bActiveUI = true;

    /// <summary>
    /// Stamped when the finger is claimed; a bar drag within clickDuration (0.3 s) of it is flagged
    /// as a single click.
    /// </summary>
    private float lastTouchTime = 0;
    private bool isSingleClick = false;
    private float clickDuration = 0.3f;

    enum UIAnimalState
    {
        Static = 0,
        FloatBar = 1,
        FloatAnimal = 2,
    }

    void OnDisable()
    {
        DOTween.Kill(transform);
    }

    void OnDestroy()
    {
        if (DPTouchEventSender.Instance != null)
        {
            DPTouchEventSender.Instance.OnTouching -= HandleOnDraggingUI;
            DPTouchEventSender.Instance.OnTouchUp -= HandleOnDragStopUI;
        }
    }

    public void InitilaizeUIAnimal(City2Animal currAnimal, Camera uiAnimalCamera, UIAnimalsBar uiAnimalbar, Transform uiParent)
    {
        if (initialized)
        {
            return;
        }
        initialized = true;

        animal = currAnimal;
        uiAnimalBarMgr = uiAnimalbar;

        DPRaycastReceiver receiver = currAnimal.TouchReceiver;

        // Register FingerDown event: In GameScene.LoadingFinish() -> InitializeRPMCharacters() -> currAnimal->LoadModel() -> ActiveSceneAnimal() -> BindOrSwithUIAndSceneAnimal();
        receiver.OnTouch -= HandleOnDragStartUI;
        // Removing before adding keeps a single subscription of each handler, even if another
        // object wired the same receiver or sender earlier.
        receiver.OnTouch += HandleOnDragStartUI;

        // Register FingerDraging event
        DPTouchEventSender.Instance.OnTouching -= HandleOnDraggingUI;
        DPTouchEventSender.Instance.OnTouching += HandleOnDraggingUI;

        // Register FingerUp event
        DPTouchEventSender.Instance.OnTouchUp -= HandleOnDragStopUI;
        DPTouchEventSender.Instance.OnTouchUp += HandleOnDragStopUI;

        // Register event for GameScene: To change the animal in ground: UIBar->GameScene->Animal
        OnDraggingUIAnimal += uiAnimalBarMgr.TryDragUIAnimalInScene;
        // The drag and touch handlers invoke these three without a null check, so this wiring must
        // be in place before any touch arrives.
        OnTouchUpUIAnimal += uiAnimalBarMgr.TryReleaseAnimalInScene;
        OnTouchDownAnimalBar += uiAnimalBarMgr.OnTouchDownAnimalBar;

        DefaultUILocalScale = Vector3.one * 1.15f;

        uiParentTrans = uiParent;
        uiCamera = uiAnimalCamera;

        sensitive = Screen.dpi * 0.001f;
    }

    public void SetUIAnimalToOrignalParent()
    {
        if (this.isActiveAndEnabled)
        {
            // Acts only while active and enabled: puts the animal back under its slot, turned 180
            // degrees on y and centred.
            this.transform.SetParent(this.uiParentTrans);

            this.transform.eulerAngles = new Vector3(0, 180, 0);    
            this.transform.localPosition = Vector3.zero;
        }
    }

    public void ResetUIAnimalAllConfiguration()
    {
        // Moves the object into the scene named "City2UI" before it is shown and placed.
        City2Loader.MoveObjectToScene(this.gameObject, "City2UI");

        // Shown first, as the slot's parent and place are set only on an active object.
        this.gameObject.SetActive(true);
        SetUIAnimalToOrignalParent();

        this.transform.localScale = DefaultUILocalScale;
    }

    // Each time before make transform from UI to Scene, reset the new position of UIAnimal by (targetPosX, 0, 0)
    public void ResetTargetPositionX(float posX)
    {
        // Only stored here; UpdateAnimalLocalPosition tweens to (targetPosX, 0, 0).
        targetPosX = posX;
    }

    // Update UI animal to its target position: Animation for un-activeing UI animal
    public void UpdateAnimalLocalPosition()
    {
        if (transform != null)
        {
            // Kills running tweens first, so the new 0.3 second move doesn't compete with an
            // earlier one.
            transform.DOKill();

            transform.DOLocalMove(new Vector3(targetPosX, 0, 0), 0.3f);
        }
    }

    /// <summary>
    /// When off, touch-down and drag frames are ignored, but release is still handled, so a drag
    /// already in progress can finish.
    /// </summary>
    public void ToggleUIActiveState(bool on)
    {
        if (on)
        {
            bActiveUI = true;
        }
        else
        {
            bActiveUI = false;
        }
    }

    #region 2D UI

    private void HandleOnDragStartUI(DPRaycastHit hit)
    {
        if (this.isActiveAndEnabled && bActiveUI)
        {
            DoStartDragUIAction(hit.touch);
        }
    }

    //-------------------------------
    // Called each frame during the drag
    //-------------------------------
    private void HandleOnDraggingUI(DPTouch touch)
    {
        if (this.isActiveAndEnabled && bActiveUI)
        {
            DoDraggingUIAction(touch);
        }
    }

    // Called when the drag finishes
    private void HandleOnDragStopUI(DPTouch touch)
    {
        if (this.isActiveAndEnabled)
        {
            DoStopDragUIAction(touch);
        }
    }

    /// <summary>
    /// Forces the start drag ui action
    /// which is used to wait animation of birth animal
    /// </summary>
    /// <param name="touch">Touch.</param>
    /// <param name="touchPosition">Touch position.</param>
    public void ForceStartDragUIAction(DPTouch touch, Vector3 touchPosition)
    {
        // Builds a hit with the UI camera. Clearing regFingerID lets this touch be claimed even if
        // another finger held it, and FloatAnimal makes the following drag frames forced drags.
        // bActiveUI is still checked.
        DPRaycastHit hitInfo = new DPRaycastHit();

        hitInfo.camera = uiCamera;
        hitInfo.touch = touch;
        hitInfo.worldPosition = touchPosition;

        regFingerID = int.MinValue;
        currStatus = UIAnimalState.FloatAnimal;

        HandleOnDragStartUI(hitInfo);
    }

    private void DoStartDragUIAction(DPTouch touch)
    {
        // Only the first finger is claimed; other fingers are ignored until it is released.
        if (regFingerID == int.MinValue)
        {
            regFingerID = touch.fingerId;
            lastTouchWorldPosition = uiCamera.ScreenToWorldPoint(touch.touchPosition);
            //初始化click时间戳
            lastTouchTime = Time.realtimeSinceStartup;

            // GameScene ->UIAnimalBar -> IsActive = false: Previous UI animal need to disappear
            OnTouchDownAnimalBar(touch);

            // cancel the animated translation
            if (transform != null)
            {
                transform.DOKill();
            }

            // Shares the claimed finger id with the animal.
            animal.CurrentTouchID = regFingerID;
        }
    }

    private void PlayPoofParticle()
    {
        // Plays only at rest, in the role-play game mode, with a bound animal; the effect appears
        // 0.88 above that animal.
        if(currStatus == UIAnimalState.Static && RolePlayScene.IsGameInRPM && animal != null && animal.BoundUiOrSceneAnimal != null)        
        {
            Vector3 position = animal.BoundUiOrSceneAnimal.transform.position;
            position.y += 0.88f;

            City2EnvironmentManager.ShowParticleAt("AnimalPoof", position, 1, 1);
            RolePlaySoundHelper.PlaySound("AnimalPoof");
        }
    }

    private void DoDraggingUIAction(DPTouch touch)
    {
        if (regFingerID == touch.fingerId)
        {
            // Cleared on every frame, so only a bar drag still within 0.3 s of touch-down reports
            // true; e.g. a frame at 0.2 s reports true and one at 0.5 s reports false.
            isSingleClick = false;
            newTouchWorldPosition = uiCamera.ScreenToWorldPoint(touch.touchPosition);
            
            Vector3 dragPosition = newTouchWorldPosition;

            switch (currStatus)
            {
                case UIAnimalState.Static:
                    {
                        // The first drag frame only changes the state and forwards nothing;
                        // forwarding starts with the next frame.
                        currStatus = UIAnimalState.FloatBar; // Virtual status
                    }
                    break;

                case UIAnimalState.FloatAnimal:
                    {
                        // Keeps the slot parent's depth, so the drag position stays on the bar's
                        // plane.
                        dragPosition = new Vector3(dragPosition.x, dragPosition.y, uiParentTrans.position.z);

                        OnDraggingUIAnimal(animal, touch, dragPosition, true,isSingleClick);
                    }
                    break;

                case UIAnimalState.FloatBar:
                    {
                        dragPosition = new Vector3(dragPosition.x, dragPosition.y, uiParentTrans.position.z);

                        if (Time.realtimeSinceStartup - lastTouchTime <= clickDuration)
                        {
                            isSingleClick = true;
                        }

                        OnDraggingUIAnimal(animal, touch, dragPosition, false, isSingleClick);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Forces the stop drag ui action: Used to handle the situation while great bar is de-activated
    /// </summary>
    public void ForceStopDragUIAction()
    {
        // Releases the claim and returns the animal to its slot without firing OnTouchUpUIAnimal;
        // it does nothing while the component is disabled.
        if (this.enabled)
        {
            regFingerID = int.MinValue;
            currStatus = UIAnimalState.Static;
            UpdateAnimalLocalPosition();
        }
    }

    private void DoStopDragUIAction(DPTouch touch)
    {
        if (touch.fingerId == regFingerID)
        {
            if (currStatus == UIAnimalState.FloatAnimal)
            {
                // A FloatAnimal release always reports false. A bar release reports the flag as
                // the last drag frame left it.
                isSingleClick = false;
                newTouchWorldPosition = uiCamera.ScreenToWorldPoint(touch.touchPosition);
                OnTouchUpUIAnimal(animal, newTouchWorldPosition, isSingleClick);
            }
            else
            {
                newTouchWorldPosition = uiCamera.ScreenToWorldPoint(touch.touchPosition);
                OnTouchUpUIAnimal(animal, newTouchWorldPosition, isSingleClick);
            }

            // Clears the claim and state, then tweens back to targetPosX.
            regFingerID = int.MinValue;
            currStatus = UIAnimalState.Static;
            UpdateAnimalLocalPosition();
        }
    }

    #endregion

    #region For Animal Attached Item

    private void LeaveAllAttachedItem()
    {
        for (int i = 0; i < animal.AnimalAttachPoints.Length; i++)
        {
            // Destroys the item on every point that holds one.
            if (animal.AnimalAttachPoints[i].AttachedObject != null)
            {
                       //Destory
                animal.AnimalAttachPoints[i].DestroyAttachItem();
            }
        }
    }

    /// <summary>
    /// In Scene Animal: Delete all items attached to animal 
    /// Then scene animal reloads all items menutioned by UI animal
    /// </summary>
    public void UpdateUiAnimalAttachedItems()
    {
        //========================================================================
        // Just In UI: Get constume data from scene animal and show attached items
        //========================================================================
        if (animal.BoundUiOrSceneAnimal == null || animal.BoundUiOrSceneAnimal.IsUICopy) return;

        // Item types worn by the bound scene animal, keyed by attach point type.
        Dictionary<AnimalAttachPointType, RPMItemType> boundAnimalItems = animal.BoundUiOrSceneAnimal.GetAttachedItem();

        // For each attach point, the matching entry is looked up by type. A point that is empty or
        // holds a different item type gets a new item, and points with no entry are cleared.
        for (int i = 0; i < animal.AnimalAttachPoints.Length; i++)
        {
            bool clearAttachedObj = true;

            foreach (KeyValuePair<AnimalAttachPointType, RPMItemType> boundItem in boundAnimalItems)
            {
                //Just collect type info this iteration desired
                if (animal.AnimalAttachPoints[i].Type == boundItem.Key)
                {
                     //Collect type info this iteration desired: Need attache item
                    if (!animal.AnimalAttachPoints[i].HasItem() || ((RPMItem)animal.AnimalAttachPoints[i].AttachedObject).ItemType != boundItem.Value)
                    {
                        GameObject mapItem;

                        if (City2ObjectHelper.TryGetMapSceneRPMItemByType(boundItem.Value, out mapItem))
                        {

                            //Clone
                            mapItem.SetActive(false);
                            // The item is deactivated, given the plane controller and attached at
                            // zero offset; on success it records the point it hangs on.
                            IAttachable attachable = mapItem.GetComponent<IAttachable>();
                            ((RPMItem)attachable).Initialize(City2CharacterManager.Instance.AnimalManagerHelper.PlaneController);

                            //Attach
                            if (animal.AnimalAttachPoints[i].TryAttach(attachable, Vector3.zero))
                            {
                                ((RPMItem)attachable).ResetItemCurrentAttachedPoint(animal.AnimalAttachPoints[i]);
                            }
                        }
                    }

                    // A matched point is kept even when the lookup fails, so it keeps whatever it
                    // held before.
                    clearAttachedObj = false;

                    break;
                }
            }

            if (clearAttachedObj)
            {
                animal.AnimalAttachPoints[i].DestroyAttachItem();
            }
        }
        //========================================================================
        // End
        //========================================================================

        animal.ToggleEnableAttachPoint(false);
    }

    public void ToggleOnAllAttachedItem(bool on)
    {
        for (int i = 0; i < animal.AnimalAttachPoints.Length; i++)
        {
            // Only Head points that are AnimalHeadAttachPoint are affected, and on them only the
            // glasses are toggled.
            if (animal.AnimalAttachPoints[i].Type == AnimalAttachPointType.Head)
            {
                AnimalHeadAttachPoint headpoint = animal.AnimalAttachPoints[i] as AnimalHeadAttachPoint;
                if (headpoint != null)
                {
                    headpoint.ToggleOnGlasses(on);
                }
            }
        }
    }
    #endregion
}
