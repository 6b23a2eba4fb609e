/*
 * Base for dragging an object with a touch: HandleOnTouch is subscribed to the OnTouch events of
 * the receivers, and a touch that starts a drag swaps those subscriptions for the shared touch
 * sender's OnTouching and OnTouchUp events. A drag lasts while currentTouch holds a real finger
 * id, with Int32.MinValue meaning no drag; for that time the rigidbody's gravity is off. Release
 * or CancelDrag restores gravity, removes the sender handlers, gives the handler back to the
 * receivers if automatic drag is enabled, and raises OnDragStop. Update and FixedUpdate choose
 * between the dragged and not-dragged virtual hooks, and subclasses override those hooks to do the
 * moving.
 */
using System;
using UnityEngine;
using EasyEditor;

namespace ZenvoRix
{
    public abstract class DPDrag : MonoBehaviour
    {
        public delegate void DragHandler(DPDrag drag);

        /// <summary>
        /// OnDragStart fires after the subclass touch hook. OnDragStop fires before the finger id
        /// is cleared. OnDragging fires for every OnTouching event received during a drag,
        /// whichever finger sent it.
        /// </summary>
        public event DragHandler OnDragStart;
        public event DragHandler OnDragStop;
        public event DragHandler OnDragging;

        [HideInInspector] public bool clampIntoScreen = true;

        [HideInInspector] public bool showAdvancedOptions;

        [SerializeField] [Inspector(group = "Basic Settings")] [Comment(
            "If empty, will use the DPRaycastReceiver on this game object.")] protected DPRaycastReceiver[] touchReceivers;

        [HideInInspector] public bool keepInitialTouchOffset;

        public bool isInSurface { get; set; }

        public bool isMoving
        {
            // Returns true while the rigidbody is awake, and the setter ignores its value.
            get { return !myRigidbody.IsSleeping(); }
            set { }
        }

        /// <summary>
        /// A fingerId of Int32.MinValue marks that no finger is dragging; Awake sets it, and
        /// release and cancel set it again.
        /// </summary>
        protected DPTouch currentTouch;

        public DPTouch CurrentTouch
        {
            get { return currentTouch; }
        }

        protected Rigidbody myRigidbody;
        /// <summary>
        /// Taken from Camera.main in Awake and replaced by the hit's camera when a drag starts;
        /// clamping is skipped while it is null.
        /// </summary>
        protected Camera raycastCamera;
        /// <summary>
        /// Screen-space offset from the object to the touch, taken when a drag starts; subclasses
        /// may overwrite it.
        /// </summary>
        protected Vector2 initialOffset;
        /// <summary>
        /// Saved at touch so that release and cancel turn gravity back on only if it was on before.
        /// </summary>
        private bool gravityWasActive;

        public bool userDragging
        {
            get { return currentTouch.fingerId != Int32.MinValue; }
        }

        /// <summary>
        /// Casts one ray per receiver, in array order, from the touch's screen point through that
        /// receiver's collider, up to distance. The first hit starts the drag at the hit point.
        /// Returns false and changes nothing when no collider is hit. It still returns true if a
        /// drag was already running, in which case HandleOnTouch ignores the hit.
        /// </summary>
        public bool ForceStartDragging(DPTouch touch, Camera camera, float distance = 100)
        {
            bool hit = false;

            foreach (DPRaycastReceiver receiver in touchReceivers)
            {
                Collider receiverCollider = receiver.GetComponent<Collider>();
                Ray ray = camera.ScreenPointToRay(touch.touchPosition);
                RaycastHit raycastHit;

                if (receiverCollider.Raycast(ray, out raycastHit, distance))
                {
                    hit = true;

                    DPRaycastHit newRaycastHit = new DPRaycastHit();
                    newRaycastHit.camera = camera;
                    newRaycastHit.touch = touch;
                    newRaycastHit.worldPosition = raycastHit.point;

                    HandleOnTouch(newRaycastHit);

                    break;
                }
            }

            return hit;
        }

        /// <summary>
        /// Starts a drag at a given world point with Camera.main and no raycast.
        /// </summary>
        public void ForceStartDragging(DPTouch touch, Vector3 touchPosition)
        {
            DPRaycastHit newRaycastHit = new DPRaycastHit();
            newRaycastHit.camera = Camera.main;
            newRaycastHit.touch = touch;
            newRaycastHit.worldPosition = touchPosition;
            HandleOnTouch(newRaycastHit);
        }

        /// <summary>
        /// While automatic drag is on and no finger drags, the handler moves from the old receivers
        /// to the new one; a drag in progress subscribes the new one at its release.
        /// </summary>
        public void SetReceiver(DPRaycastReceiver receiver)
        {
            bool resubscribe = draggingEnabled && !userDragging;
            if (resubscribe)
                DisableAutomaticDrag();

            touchReceivers = new DPRaycastReceiver[] {receiver};

            if (resubscribe)
                EnableAutomaticDrag();
        }

        /// <summary>
        /// Runs the full release path with the current touch, so the subclass release hook and
        /// OnDragStop both run; does nothing when no finger drags.
        /// </summary>
        public void ForceStopDragging()
        {
            if (userDragging)
                HandleOnReleaseAnywhere(currentTouch);
        }

        /// <summary>
        /// Stays true through a drag even though the receivers' handlers are removed then, so that
        /// release knows to put them back.
        /// </summary>
        private bool draggingEnabled;

        #region Specific implemented How

        /// <summary>
        /// Extension points, empty in the base. The touch hook runs after the offset is computed
        /// and gravity is switched off; the release hook runs before OnDragStop.
        /// </summary>
        protected virtual void ApplySpecificBehaviourOnTouch(DPRaycastHit raycastHit) {}
        protected virtual void ApplySpecificBehaviourOnReleased(DPTouch releasedTouch) {}
        protected virtual void ApplySpecificBehaviourOnUpdateWhileDragging() {}
        protected virtual void ApplySpecificBehaviourOnUpdateWhenNotDragged() {}
        protected virtual void ApplySpecificBehaviourOnFixedUpdateWhileDragging() {}
        protected virtual void ApplySpecificBehaviourOnFixedUpdateWhenNotDragged() {}

        #endregion

        #region Start / OnDestroy

        protected virtual void Awake()
        {
            if (touchReceivers == null || touchReceivers.Length == 0)
            {
                touchReceivers = new DPRaycastReceiver[1];
                touchReceivers[0] = GetComponent<DPRaycastReceiver>();
            }

            // draggingEnabled starts false, so this call subscribes the receivers.
            EnableAutomaticDrag();

            // Set after subscribing; from here userDragging reads false until a touch arrives.
            currentTouch.fingerId = Int32.MinValue;
            // With no main camera, raycastCamera stays null until a drag supplies a camera.
            if (Camera.main != null)
                raycastCamera = Camera.main;
            myRigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// While dragged, the move events drive the object; otherwise the subclass glides it on
        /// here.
        /// </summary>
        private void Update()
        {
            if (!userDragging)
                ApplySpecificBehaviourOnUpdateWhenNotDragged();
            // Clamping is checked every frame, whether the object is dragged or not.
            ApplyClamping();
        }

        private void FixedUpdate()
        {
            if (userDragging)
                ApplySpecificBehaviourOnFixedUpdateWhileDragging();
            else
                ApplySpecificBehaviourOnFixedUpdateWhenNotDragged();
        }

        /// <summary>
        /// Also removes the sender handlers, because a drag in progress keeps them when automatic
        /// drag is disabled.
        /// </summary>
        protected void OnDestroy()
        {
            DisableAutomaticDrag();

            if (DPTouchEventSender.Instance != null)
            {
                DPTouchEventSender.Instance.OnTouching -= HandleOnTouching;
                DPTouchEventSender.Instance.OnTouchUp -= HandleOnReleaseAnywhere;
            }
        }

        #endregion

        #region Event Handlers

        protected void HandleOnTouch(DPRaycastHit raycastHit)
        {
            // A second touch during a drag is ignored.
            if (!userDragging)
            {
                // Receivers lose the handler, so touches on the object cannot restart the drag
                // until release or cancel.
                foreach (DPRaycastReceiver receiver in touchReceivers)
                    receiver.OnTouch -= HandleOnTouch;

                DPTouchEventSender.Instance.OnTouching += HandleOnTouching;
                DPTouchEventSender.Instance.OnTouchUp += HandleOnReleaseAnywhere;

                // The touch and camera must be set first, because CalculateInitialOffset reads
                // both.
                currentTouch = raycastHit.touch;
                raycastCamera = raycastHit.camera;

                initialOffset = CalculateInitialOffset();

                gravityWasActive = GetComponent<Rigidbody>().useGravity;
                GetComponent<Rigidbody>().useGravity = false;

                // The hook runs after initialOffset is computed and can replace it.
                ApplySpecificBehaviourOnTouch(raycastHit);

                if (OnDragStart != null)
                    OnDragStart(this);
            }
        }

        protected void HandleOnTouching(DPTouch touch)
        {
            // Only the dragging finger's data replaces currentTouch; the hook and OnDragging below
            // still run for every touch event.
            if (touch.fingerId == currentTouch.fingerId)
                currentTouch = touch;

            ApplySpecificBehaviourOnUpdateWhileDragging();

            if (OnDragging != null)
                OnDragging(this);
        }

        protected void HandleOnReleaseAnywhere(DPTouch touch)
        {
            // Releases by other fingers leave the drag untouched.
            if (currentTouch.fingerId == touch.fingerId)
            {
                if (gravityWasActive)
                    GetComponent<Rigidbody>().useGravity = true;

                // If automatic drag was disabled during the drag, the receivers stay unsubscribed.
                if (draggingEnabled)
                {
                    foreach (DPRaycastReceiver receiver in touchReceivers)
                        receiver.OnTouch += HandleOnTouch;
                }

                DPTouchEventSender.Instance.OnTouching -= HandleOnTouching;
                DPTouchEventSender.Instance.OnTouchUp -= HandleOnReleaseAnywhere;

                ApplySpecificBehaviourOnReleased(touch);

                if (OnDragStop != null)
                    OnDragStop(this);

                // Cleared last, so the release hook and OnDragStop listeners still see
                // userDragging as true.
                currentTouch.fingerId = Int32.MinValue;
            }
        }

        /// <summary>
        /// Ends the drag as a release does, without the release hook: gravity back on if it was on,
        /// the touch-sender handlers removed and the receivers subscribed again while automatic drag
        /// is enabled.
        /// </summary>
        protected void CancelDrag()
        {
            if (gravityWasActive)
                GetComponent<Rigidbody>().useGravity = true;

            // Removed first, so a cancel from the release hook, after the release subscribed them
            // again, leaves a single subscription.
            foreach (DPRaycastReceiver receiver in touchReceivers)
                receiver.OnTouch -= HandleOnTouch;

            if (draggingEnabled)
            {
                foreach (DPRaycastReceiver receiver in touchReceivers)
                    receiver.OnTouch += HandleOnTouch;
            }

            DPTouchEventSender.Instance.OnTouching -= HandleOnTouching;
            DPTouchEventSender.Instance.OnTouchUp -= HandleOnReleaseAnywhere;

            if (OnDragStop != null)
                OnDragStop(this);

            currentTouch.fingerId = Int32.MinValue;
        }

        #endregion

        #region Clamp

        /// <summary>
        /// Reports whether the object is more than 0.1 units from its screen-clamped position; the
        /// base does nothing else with the result.
        /// </summary>
        protected virtual bool ApplyClamping()
        {
            if (clampIntoScreen && raycastCamera != null)
            {
                Vector3 currentPosition = transform.position;
                return ClampIntoScreen(ref currentPosition, raycastCamera);
            }

            return false;
        }

        #endregion

        #region Calculate Touch Offset

        /// <summary>
        /// Touch position minus the object's screen point, with the depth dropped; for an object at
        /// (100, 200) and a touch at (130, 180) the offset is (30, -20).
        /// </summary>
        private Vector3 CalculateInitialOffset()
        {
            Vector2 currentScreenPosOfObject = raycastCamera.WorldToScreenPoint(transform.position);
            return currentTouch.touchPosition - currentScreenPosOfObject;
        }

        #endregion

        #region Clamp

        /// <summary>
        /// Clamps the viewport x and y to 0..1 while keeping the depth. For example, a viewport x
        /// of 1.2 becomes 1, the right screen edge at the same depth. Writes position and returns
        /// true only when the clamped point is more than 0.1 world units from transform.position,
        /// which is the point compared, not the passed position.
        /// </summary>
        protected bool ClampIntoScreen(ref Vector3 position, Camera cam)
        {
            Vector3 viewportPoint = cam.WorldToViewportPoint(position);
            // restrict the position to be within the viewport
            viewportPoint.x = Mathf.Clamp01(viewportPoint.x);
            viewportPoint.y = Mathf.Clamp01(viewportPoint.y);

            // take the viewport position back into world coordinates
            Vector3 clampedPos = cam.ViewportToWorldPoint(viewportPoint);

            // if the position is different, it needs to be clamped
            if (Vector3.Distance(transform.position, clampedPos) > 0.1f)
            {
                position = clampedPos;
                return true;
            }

            return false;
        }

        #endregion

        #region Automatic Drag Enable / Disable

        public void EnableAutomaticDrag()
        {
            ToggleAutomaticDrag(true);
        }

        public void DisableAutomaticDrag()
        {
            ToggleAutomaticDrag(false);
        }

        private void ToggleAutomaticDrag(bool enabled)
        {
            // Does nothing when the state already matches, so repeated enables never add the
            // handler twice.
            if (enabled != draggingEnabled)
            {
                if (enabled)
                {
                    foreach (DPRaycastReceiver receiver in touchReceivers)
                        receiver.OnTouch += HandleOnTouch;
                }
                else
                {
                    // Disable also runs from OnDestroy, so a null receiver array is tolerated
                    // here.
                    if (touchReceivers != null)
                    {
                        foreach (DPRaycastReceiver receiver in touchReceivers)
                            receiver.OnTouch -= HandleOnTouch;
                    }

                    // A drag in progress keeps its release handler, so the finger's release still
                    // ends it.
                    if (DPTouchEventSender.Instance != null && !userDragging)
                        DPTouchEventSender.Instance.OnTouchUp -= HandleOnReleaseAnywhere;
                }

                draggingEnabled = enabled;
            }
        }

        #endregion

        /// <summary>
        /// Recomputes the offset from the current touch and object position; needs raycastCamera
        /// set.
        /// </summary>
        public void ResetInitialOffset()
        {
            initialOffset = CalculateInitialOffset();
        }
    }
}
