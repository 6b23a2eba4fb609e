/*
 * Moves an object along a surface managed by a plane controller, by raycasting the current touch
 * onto that surface and handing the hit point to a drag lerper. Each per-frame and
 * per-physics-step hook picks one path by the lerper's usePhysics flag: direct transform moves, or
 * velocity changes on the rigidbody. Update while dragging computes targetPosition, and
 * FixedUpdate while dragging consumes it, so that order matters for the physics path. When the
 * raycast finds no target, the object behaves as if released: it glides on the non-physics path,
 * or raises a flag so the next physics step damps velocity instead. Release clears the target and
 * lets the lerper cap the glide.
 */
namespace ZenvoRix
{
    using UnityEngine;

    public class DPDragOnPlane : DPDrag
    {
        #region INSPECTOR VARIABLES

        [SerializeField]
        [EasyEditor.Inspector(group = "Basic Settings")]
        private DPPlaneController _planeController;

        /// <summary>
        /// Created in Init when serialization leaves it null; the update hooks below dereference it
        /// without checks.
        /// </summary>
        [HideInInspector]
        public DPBasicDragObjectLerper dragObjectLerper;

        [HideInInspector]
        public bool alignObjectWithPlane = false;
        [SerializeField][HideInInspector]
        private bool _keepOffsetFromSurface = false;

        [HideInInspector]
        public bool clampIntoPlaneBounds = false;

        #endregion

        /// <summary>
        /// Assigning a controller runs SetupDragOnPlane with its default arguments, which resets
        /// the alignment, offset, plane-bounds and screen clamping flags and the lerper's
        /// constantSpeed, averaging window and speedToSurface.
        /// </summary>
        public DPPlaneController planeController
        {
            set
            {
                this._planeController = value;
                SetupDragOnPlane(this._planeController);
            }
            get { return this._planeController; }
        }

        /// <summary>
        /// Keeps the controller's association list in step with the flag; changing the flag with no
        /// controller assigned only stores it.
        /// </summary>
        public bool keepOffsetFromSurface
        {
            set
            {
                this._keepOffsetFromSurface = value;
                if (this.planeController != null)
                {
                    if (this._keepOffsetFromSurface)
                    {
                        this.planeController.AssociateDraggedObjectWithSurface(this);
                    }
                    else
                    {
                        this.planeController.DisassociateDraggedObjectFromSurface(this);
                    }
                }
            }
            get { return this._keepOffsetFromSurface; }
        }

        
        protected Vector3 initialTouchOffset;
        /// <summary>
        /// Set on each dragged Update from the touch raycast; null when nothing was hit or after
        /// release, which makes the dragged FixedUpdate do nothing.
        /// </summary>
        private Vector3? targetPosition;
        /// <summary>
        /// Raised when the physics path loses its target, so the next dragged fixed step damps
        /// velocity like a release instead of steering.
        /// </summary>
        private bool simulateNotDraggingOnFixedUpdate;

        protected override void Awake()
        {
            base.Awake();
            // Runs after the base setup so the lerper queue and controller are ready before the
            // first drag hook.
            this.Init();
        }


        /// <summary>
        /// Can run more than once, from Awake and from SetupDragOnPlane; each call recreates the
        /// lerper queue, dropping any recorded steps.
        /// </summary>
        private void Init()
        {
            if (this.dragObjectLerper == null)
            {
                this.dragObjectLerper = new DPBasicDragObjectLerper();
            }

            this.dragObjectLerper.Init();

            if (this.planeController != null)
            {
                this.planeController.Init();
            }
        }

        protected void OnDestroy()
        {
            // Teardown is limited to play mode, so removing the component in the editor leaves the
            // controller's associations untouched.
            if (Application.isPlaying)
            {
                base.OnDestroy();

                if (this.planeController != null)
                {
                    this.planeController.DisassociateDraggedObjectFromSurface(this);
                }
            }
        }


        /// <summary>
        /// Subtracting the initial offset keeps the grab point under the finger instead of centring
        /// the object on the touch; the raycast may return null.
        /// </summary>
        private Vector3? GetTargetPositionOnSurface(bool checkOnlyIntoPlaneBounds = false)
        {
            var screenTouch = this.currentTouch.touchPosition;
            if (this.keepInitialTouchOffset)
            {
                screenTouch -= this.initialOffset;
            }

            return this.planeController.RaycastTouchPointOnSurface(screenTouch, this.raycastCamera, this, checkOnlyIntoPlaneBounds);
        }

        #region BASIC VIRTUAL METHODS

        protected override void ApplySpecificBehaviourOnTouch(DPRaycastHit raycastHit)
        {
            if (this.planeController != null)
            {
                // The offset plane is refreshed at touch time so the stored offset matches the
                // object's current distance from the surface.
                if (this.keepOffsetFromSurface)
                {
                    this.planeController.RefreshDraggedObjectOffsetPlane(this);
                }

                if (this.alignObjectWithPlane)
                {
                    this.transform.forward = this.planeController.plane.transform.forward;
                }
            }
        }

        protected override void ApplySpecificBehaviourOnUpdateWhileDragging()
        {
            this.CheckIsInSurface();

            if (this.planeController == null) return;

            // With bounds clamping on, the raycast is limited to the plane bounds except when the
            // object is already on the surface and inside them; then any hit is accepted and
            // ClampIntoPlane pulls it back below.
            var checkOnlyIntoPlaneBounds = this.clampIntoPlaneBounds;
            if (this.isInSurface == true)
            {
                if (this.planeController.CheckPointIntoPlaneBounds(this.transform.position, this) == true)
                {
                    if (this.clampIntoPlaneBounds)
                    {
                        checkOnlyIntoPlaneBounds = false;    //ONLY IF CLAMP
                    }
                }
            }

            this.targetPosition = this.GetTargetPositionOnSurface(checkOnlyIntoPlaneBounds);

            if (this.targetPosition != null)
            {
                this.simulateNotDraggingOnFixedUpdate = false;

                if (this.clampIntoPlaneBounds)
                {
                    this.targetPosition = this.ClampIntoPlane((Vector3)this.targetPosition);
                }

                if (this.dragObjectLerper.usePhysics == true)
                {
                    // The physics lerper returns nothing here; the force is applied in FixedUpdate
                    // from the targetPosition stored above.
                    this.UpdateForce(this.dragObjectLerper.MoveOnUpdateWithPhysicsWhenDragged(this.targetPosition));
                }
                else
                {
                    // Non-physics moves happen once per frame here, and the matching fixed-step
                    // call returns null.
                    this.UpdatePosition(this.dragObjectLerper.MoveOnUpdateWithoutPhysicsWhenDragged(this.transform.position, this.targetPosition, this.isInSurface));
                }
            }
            else
            {
                // A lost target is treated like a release so the object keeps its glide rather
                // than stopping dead.
                this.SimulateNotDragging();
            }
        }

        private void SimulateNotDragging()
        {
            if (this.dragObjectLerper.usePhysics == true)
            {
                // Forces belong to the physics step, so the damping is deferred through the flag
                // instead of applied here.
                this.simulateNotDraggingOnFixedUpdate = true;
            }
            else
            {
                this.UpdatePosition(this.dragObjectLerper.MoveOnUpdateWithoutPhysicsWhenNotDragged(this.transform.position));
            }
        }

        protected override void ApplySpecificBehaviourOnUpdateWhenNotDragged()
        {
            this.CheckIsInSurface();


            if (this.planeController != null)
            {
                if (this.dragObjectLerper.usePhysics == true)
                {
                    // Returns null, so no force is applied from Update; damping happens in the
                    // not-dragged fixed step.
                    this.UpdateForce(this.dragObjectLerper.MoveOnUpdateWithPhysicsWhenNotDragged());
                }
                else
                {
                    this.UpdatePosition(this.dragObjectLerper.MoveOnUpdateWithoutPhysicsWhenNotDragged(this.transform.position));
                }
            }
        }

        protected override void ApplySpecificBehaviourOnFixedUpdateWhileDragging()
        {
            // Reuses the release damping for this fixed step and skips steering, since there is no
            // valid target.
            if (this.simulateNotDraggingOnFixedUpdate == true)
            {
                this.ApplySpecificBehaviourOnFixedUpdateWhenNotDragged();
                return;
            }

            this.CheckIsInSurface();


            if (this.planeController != null && this.targetPosition != null)
            {
                if (this.dragObjectLerper.usePhysics == true)
                {
                    // Passes the current rigidbody velocity so the lerper can return the change
                    // needed to reach its desired velocity.
                    this.UpdateForce(this.dragObjectLerper.MoveOnFixedUpdateWithPhysicsWhenDragged(this.transform.position, this.targetPosition, this.isInSurface, this.myRigidbody.velocity));
                }
                else
                {
                    this.UpdatePosition(this.dragObjectLerper.MoveOnFixedUpdateWithoutPhysicsWhenDragged(this.targetPosition));
                }
            }
        }

        protected override void ApplySpecificBehaviourOnFixedUpdateWhenNotDragged()
        {
            if (this.planeController != null)
            {
                // Refreshed here as well, since this path can also be reached from the dragged
                // fixed step without a CheckIsInSurface call.
                this.isInSurface = this.planeController.InSurface(this.transform.position, this);
                if (this.dragObjectLerper.usePhysics == true)
                {
                    this.UpdateForce(this.dragObjectLerper.MoveOnFixedUpdateWithPhysicsWhenNotDragged(this.myRigidbody.velocity));
                }
                else
                {
                    this.UpdatePosition(this.dragObjectLerper.MoveOnFixedUpdateWithoutPhysicsWhenNotDragged());
                }
            }
        }

        protected override void ApplySpecificBehaviourOnReleased(DPTouch releasedTouch)
        {
            // Clearing the target first stops any further steering in the fixed step once the drag
            // has ended.
            this.targetPosition = null;
            this.dragObjectLerper.OnEndDrag(releasedTouch);
        }

        #endregion

        #region UPDATE POSITIONS AND FORCES

        private void UpdatePosition(Vector3? possibleCurrentPosition)
        {
            // A null result from the lerper means nothing should change this tick.
            if (possibleCurrentPosition != null)
            {
                this.transform.position = (Vector3)possibleCurrentPosition;
            }
        }

        private void UpdateForce(Vector3? possibleForceToApply)
        {
            if (possibleForceToApply != null)
            {
                // VelocityChange adds the vector directly to the velocity regardless of mass,
                // which is what the lerper's difference-based result expects.
                this.myRigidbody.AddForce((Vector3)possibleForceToApply, ForceMode.VelocityChange);
                // Spin is cancelled on every applied change so the object only slides.
                this.myRigidbody.angularVelocity = Vector3.zero;
            }
        }

        #endregion

        #region UTILITIES

        private void CheckIsInSurface()
        {
            if (this.planeController != null)
                this.isInSurface = this.planeController.InSurface(this.transform.position, this);
        }

        private Vector3 ClampIntoPlane(Vector3 positionToClamp)
        {
            if (this.clampIntoPlaneBounds)
            {
                // Asks the controller to move the point inside its bounds. The fallback below
                // returns the current position, so a call with clamping off leaves the object
                // where it is.
                return this.planeController.SetIntoBounds(positionToClamp, this);
            }
            return this.transform.position;
        }

        protected override bool ApplyClamping()
        {
            // Only reacts when the base reports that a clamp actually happened.
            if (base.ApplyClamping() == true)
            {
                if (this.dragObjectLerper.usePhysics)
                {
                    // Sleeping the rigidbody drops its leftover velocity so physics does not push
                    // the object back out past the clamp.
                    this.myRigidbody.Sleep();
                }

                this.dragObjectLerper.OnClamping();

                return true;
            }
            return false;
        }

        #endregion


        #region PLANE GENERATION AND VALIDATION

        private void OnDrawGizmos()
        {
            if (this.planeController != null)
            {
                // Runs whenever Unity draws gizmos, including in edit mode, so the offset plane
                // tracks the object while it is moved in the scene.
                this.planeController.RefreshDraggedObjectOffsetPlane(this);
            }
        }

        #endregion

        #region DRAG PLANE METHODS

        public void RefreshDragPlane()
        {
            // Requires planeController to be assigned.
            this.planeController.Refresh();
        }

        /// <summary>
        /// Only some parameters are copied to the lerper; maxSpeedOnRelease and
        /// reduceSpeedAfterReleaseFactor keep their current values. Assigning keepOffsetFromSurface
        /// through the property also updates the controller's association.
        /// </summary>
        private void SetupDragOnPlane(DPPlaneController planeController, bool alignObjectWithPlane = false, bool keepOffsetFromSurface = false,
                                      bool clampIntoPlaneBounds = false, bool clampIntoScreen = false, bool constantSpeed = false, int dragAverageFramesWindow = 10, float maxSpeedOnRelease = 1, float reduceSpeedAfterReleaseFactor = 0.1f,
                                      float speedToSurface = 99)
        {
            this.alignObjectWithPlane = alignObjectWithPlane;
            this.keepOffsetFromSurface = keepOffsetFromSurface;
            this.clampIntoPlaneBounds = clampIntoPlaneBounds;
            this.clampIntoScreen = clampIntoScreen;
            this.dragObjectLerper.constantSpeed = constantSpeed;
            this.dragObjectLerper.dragAverageFramesWindow = dragAverageFramesWindow;
            this.dragObjectLerper.speedToSurface = speedToSurface;

            this.Init();
        }

        #endregion
    }
}
