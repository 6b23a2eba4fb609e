/*
 * Drags the object over registered colliders. Each touch move raycasts the touch point plus an
 * offset onto those colliders through DPColliderSurfaceController, which fills targetPos and a
 * surface normal. Without physics the lerper's returned position is applied at once in the touch
 * update. With physics, FixedUpdate adds velocity-change forces toward targetPos. When the raycast
 * misses, during a drag or after release, the lerper's not-dragged moves take over, and a null
 * position or force from the lerper means no change. Init links the controller and lerper; it runs
 * in Awake and again from SetupDragOnColliders.
 */
using UnityEngine;
using EasyEditor;

namespace ZenvoRix
{
    /// <summary>
    /// AddComponent of this type also adds the controller, which Init fetches in Awake.
    /// </summary>
    [RequireComponent(typeof (DPColliderSurfaceController))]
    public class DPDragOnColliders : DPDrag
    {
        /// <summary>
        /// Created by Init when none is assigned.
        /// </summary>
        [Header("Drag On Colliders Settings")] [HideInInspector] public DPMultiSurfacesDragObjectLerper dragObjectLerper;

        [HideInInspector] public bool alignObjectWithColliderNormal;

        public DPColliderSurfaceController collidersController { get; private set; }

        /// <summary>
        /// Null until a raycast fills it; the dragged FixedUpdate path does nothing while it is
        /// null.
        /// </summary>
        private Vector3? targetPos;
        /// <summary>
        /// Set when a drag move misses the colliders in physics mode, so that FixedUpdate runs the
        /// not-dragged behaviour while the finger is still down.
        /// </summary>
        private bool simulateNotDraggingOnFixedUpdate;

        public void RegisterCollider(Collider aCollider)
        {
            collidersController.RegisterCollider(aCollider);
        }

        public void UnRegisterCollider(Collider aCollider)
        {
            collidersController.UnRegisterCollider(aCollider);
        }

        /// <summary>
        /// base.Awake runs first, so the receivers, camera and rigidbody are ready before Init.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            Init();
        }

        private void Init()
        {
            collidersController = GetComponent<DPColliderSurfaceController>();
            collidersController.Init(this);

            if (dragObjectLerper == null)
                dragObjectLerper = new DPMultiSurfacesDragObjectLerper();
            dragObjectLerper.Init();

            // Removed first, so a second Init leaves a single subscription for OnDestroy to remove.
            collidersController.OnPointedObjectChanged -= OnPointedObjectChangedHandler;
            collidersController.OnPointedObjectChanged += OnPointedObjectChangedHandler;
        }

        /// <summary>
        /// Calls the base OnDestroy explicitly, so the drag's receiver and sender handlers are
        /// removed as well.
        /// </summary>
        protected void OnDestroy()
        {
            collidersController.OnPointedObjectChanged -= OnPointedObjectChangedHandler;

            base.OnDestroy();

            dragObjectLerper.Destroy();
        }

        public void OnPointedObjectChangedHandler()
        {
            dragObjectLerper.OnPointedObjectChanged();
        }

        /// <summary>
        /// Replaces the base offset with the object's screen point minus the touch. For example, an
        /// object at (100, 200) and a touch at (120, 210) give (-20, -10), so touch plus offset
        /// aims the raycast at the object's own screen point, which then follows the finger.
        /// </summary>
        protected override void ApplySpecificBehaviourOnTouch(DPRaycastHit raycastHit)
        {
            if (keepInitialTouchOffset)
                initialOffset = (Vector2)raycastHit.camera.WorldToScreenPoint(transform.position) - raycastHit.touch.touchPosition;
            else
                initialOffset = Vector2.zero;
        }

        protected override void ApplySpecificBehaviourOnUpdateWhileDragging()
        {
            Vector3? colliderNormal = null;
            // Aims at the touch plus offset; targetPos and colliderNormal come back through ref.
            bool success = collidersController.RaycastTouchPointOnColliders(currentTouch.touchPosition + initialOffset, raycastCamera, gameObject, ref targetPos, ref colliderNormal);

            isInSurface = collidersController.InSurface();

            if (success)
            {
                simulateNotDraggingOnFixedUpdate = false;

                // In physics mode only targetPos is stored here, and the force is applied in
                // FixedUpdate.
                if (!dragObjectLerper.usePhysics)
                    UpdatePosition(dragObjectLerper.MoveOnUpdateWithoutPhysicsWhenDragged(transform.position, targetPos, isInSurface));

                // Turns the object's forward to face along the hit collider's normal.
                if (alignObjectWithColliderNormal)
                    gameObject.transform.forward = colliderNormal.Value;
            }
            else
            {
                // A miss hands the object to the not-dragged movement while the finger is still
                // down.
                SimulateNotDragging();
            }
        }

        private void SimulateNotDragging()
        {
            if (dragObjectLerper.usePhysics)
                simulateNotDraggingOnFixedUpdate = true;
            else
                UpdatePosition(dragObjectLerper.MoveOnUpdateWithoutPhysicsWhenNotDragged(transform.position));
        }

        protected override void ApplySpecificBehaviourOnUpdateWhenNotDragged()
        {
            if (dragObjectLerper.usePhysics)
            {
                // A factor of 1 adds no force here; release already cancelled the velocity.
                if (dragObjectLerper.reduceSpeedAfterReleaseFactor != 1)
                    UpdateForce(dragObjectLerper.MoveOnUpdateWithPhysicsWhenNotDragged());
            }
            else
            {
                UpdatePosition(dragObjectLerper.MoveOnUpdateWithoutPhysicsWhenNotDragged(transform.position));
            }
        }

        protected override void ApplySpecificBehaviourOnFixedUpdateWhileDragging()
        {
            // Set by a missed drag move; the body then moves as if released.
            if (simulateNotDraggingOnFixedUpdate)
            {
                ApplySpecificBehaviourOnFixedUpdateWhenNotDragged();
                return;
            }

            isInSurface = collidersController.InSurface();

            if (targetPos != null)
            {
                if (dragObjectLerper.usePhysics)
                {
                    Vector3 forceDirection = targetPos.Value - transform.position;

                    // No force within 0.01 units of the target; for example, 0.005 units away the
                    // body is left alone.
                    if (forceDirection.magnitude > 0.01f)
                        UpdateForce(dragObjectLerper.MoveOnFixedUpdateWithPhysicsWhenDragged(transform.position, targetPos, isInSurface, myRigidbody.velocity));
                }
                else
                    UpdatePosition(dragObjectLerper.MoveOnFixedUpdateWithoutPhysicsWhenDragged(targetPos));
            }
        }

        protected override void ApplySpecificBehaviourOnFixedUpdateWhenNotDragged()
        {
            isInSurface = collidersController.InSurface();

            if (dragObjectLerper.usePhysics)
            {
                if (dragObjectLerper.reduceSpeedAfterReleaseFactor != 1)
                    UpdateForce(dragObjectLerper.MoveOnFixedUpdateWithPhysicsWhenNotDragged(myRigidbody.velocity));
            }
            else
            {
                UpdatePosition(dragObjectLerper.MoveOnFixedUpdateWithoutPhysicsWhenNotDragged());
            }
        }

        protected override void ApplySpecificBehaviourOnReleased(DPTouch releasedTouch)
        {
            dragObjectLerper.OnEndDrag(releasedTouch);

            // With physics and a factor of 1, adding the negative velocity as a velocity change
            // stops the body when released.
            if (dragObjectLerper.reduceSpeedAfterReleaseFactor == 1 && dragObjectLerper.usePhysics)
                UpdateForce(-myRigidbody.velocity);
        }

        private void UpdatePosition(Vector3? possibleCurrentPosition)
        {
            if (possibleCurrentPosition != null)
                transform.position = possibleCurrentPosition.Value;
        }

        /// <summary>
        /// VelocityChange ignores mass, so the vector adds directly to the body's velocity.
        /// </summary>
        private void UpdateForce(Vector3? possibleForceToApply)
        {
            if (possibleForceToApply != null)
                myRigidbody.AddForce(possibleForceToApply.Value, ForceMode.VelocityChange);
        }

        /// <summary>
        /// When the object leaves the screen, a physics body is put to sleep and the lerper is
        /// told; the transform is not moved here.
        /// </summary>
        protected override bool ApplyClamping()
        {
            if (clampIntoScreen && raycastCamera != null)
            {
                Vector3 currentPosition = transform.position;
                bool clamped = ClampIntoScreen(ref currentPosition, raycastCamera);

                if (clamped)
                {
                    if (dragObjectLerper.usePhysics)
                        myRigidbody.Sleep();

                    dragObjectLerper.OnClamping();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Configures the lerper and drag flags for objects built at runtime. Call it after Awake:
        /// AddComponent on an active object runs Awake first, so the lerper already exists.
        /// </summary>
        public void SetupDragOnColliders(float dragSpeed = 10,
                                         bool usePhysics = false,
                                         bool interpolateBetweenObjects = false,
                                         bool clampIntoScreen = false,
                                         bool keepInitialTouchOffset = false,
                                         bool constantSpeed = false,
                                         float maxSpeedOnRelease = 1,
                                         float reduceSpeedAfterReleaseFactor = .1f,
                                         float speedToSurface = 96.0f)
        {
            dragObjectLerper.dragSpeed = dragSpeed;
            dragObjectLerper.usePhysics = usePhysics;
            dragObjectLerper.interpolateBetweenObjects = interpolateBetweenObjects;

            this.clampIntoScreen = clampIntoScreen;
            this.keepInitialTouchOffset = keepInitialTouchOffset;

            dragObjectLerper.constantSpeed = constantSpeed;
            dragObjectLerper.maxSpeedOnRelease = maxSpeedOnRelease;
            dragObjectLerper.reduceSpeedAfterReleaseFactor = reduceSpeedAfterReleaseFactor;

            // Surface Objects
            dragObjectLerper.speedToSurface = speedToSurface;

            // Init runs again after the new settings; its remove-then-add keeps the handler
            // subscribed once.
            Init();
        }
    }
}
