/*
 * Rotates the object about one of its local axes by dragging. A touch sets a plane through the
 * grab point with the axis as its normal, and stores the angle between the object's current
 * forward and the finger direction on that plane. Each move sets localRotation to the finger's
 * angle from the parent's zero direction minus that stored offset, so the grab does not jump.
 * ClampAngle sums the per-frame changes into an unwrapped total, which enforces minAngle and
 * maxAngle past ±180 and, during a drag, records a spin speed that decays after release. With
 * autoStartStop on, touch and release call StartDragging and StopDragging, and both stopping and a
 * failed start end the drag through CancelDrag.
 */
using UnityEngine;

namespace ZenvoRix
{
    public class DPDragRotate : DPDrag
    {
        public enum Axis
        {
            X,
            Y,
            Z
        }

        public Axis axis;

        /// <summary>
        /// Set by StartDragging and used for every plane raycast.
        /// </summary>
        private Camera cameraToUse;

        /// <summary>
        /// The grab point projected onto the rotation axis line; the drag plane passes through it.
        /// </summary>
        private Vector3 dragPlanePosition;

        public bool useMinMax = true;
        /// <summary>
        /// Limits on the accumulated angle in degrees; the defaults bind only after about 2.78
        /// million turns.
        /// </summary>
        public float minAngle = -1000000000;
        public float maxAngle = 1000000000;
        /// <summary>
        /// Degrees per second. idleDecelerationSec is the drop in speed per second, so a 45 spin
        /// stops after about 45 / 22 ≈ 2.05 s.
        /// </summary>
        public float maxIdleSpeed = 45;
        public float idleDecelerationSec = 22;

        /// <summary>
        /// Latched by ClampAngle when a limit is reached: Positive at maxAngle and Negative at
        /// minAngle.
        /// </summary>
        private AllowedDirection allowedDirection = AllowedDirection.Both;

        private float angleOffset;

        /// <summary>
        /// Unwrapped total of the applied changes, which can go past ±180; the limits are checked
        /// against it.
        /// </summary>
        private float currentAccumulatedAngle = 0;
        private float lastAccumulatedAngle = 0;

        private float lastAngle = 0;
        /// <summary>
        /// The previous frame's angle before clamping, used to tell when the finger turns back from
        /// a limit.
        /// </summary>
        private float lastUnclampedAngle = 0;

        public bool autoStartStop = true;

        public float idleRotationSpeed = 0f;

        /// <summary>
        /// Target angle; after release it keeps advancing by idleRotationSpeed.
        /// </summary>
        private float angle;

        protected override void ApplySpecificBehaviourOnTouch(DPRaycastHit raycastHit)
        {
            if (autoStartStop)
                StartDragging(raycastHit.touch.fingerId, raycastHit.camera, raycastHit.worldPosition);
        }

        protected override void ApplySpecificBehaviourOnUpdateWhileDragging()
        {
            // When the plane raycast misses, the object keeps its last angle.
            float newAngle;
            if (GetAngleFromZeroToMouseInPlane(out newAngle))
            {
                // Subtracting the grab offset keeps the object at its own angle on the first move.
                angle = newAngle - angleOffset;
                SetNewAngleToTransform(angle);
            }
        }

        /// <summary>
        /// Runs every frame without a drag and rewrites localRotation from the angle alone, so
        /// rotations about the other two local axes are set to zero.
        /// </summary>
        protected override void ApplySpecificBehaviourOnUpdateWhenNotDragged()
        {
            angle += idleRotationSpeed * Time.deltaTime;

            // Moves the speed toward zero by idleDecelerationSec times the frame time.
            idleRotationSpeed = Mathf.MoveTowards(idleRotationSpeed, 0f, idleDecelerationSec * Time.deltaTime);

            SetNewAngleToTransform(angle);
        }

        protected override void ApplySpecificBehaviourOnReleased(DPTouch releasedTouch)
        {
            if (autoStartStop)
                StopDragging();
        }

        #region Public methods

        public void StartDragging(int _fingerId, Camera _cameraToUse, Vector3 grabPosition)
        {
            cameraToUse = _cameraToUse;

            // The camera and plane must be set before SetMouseOffset, which raycasts onto that
            // plane.
            SetDragPlanePosition(grabPosition);
            
            // Each new drag clears the limit latch; a failed raycast ends the drag that
            // HandleOnTouch began.
            if (SetMouseOffset())
                allowedDirection = AllowedDirection.Both;
            else
                CancelDrag();
        }

        public void StopDragging()
        {
            CancelDrag();
        }

        #endregion

        /// <summary>
        /// Keeps only the local axis component of the grab point; for Axis.Y, local (0.5, 2, 1)
        /// becomes (0, 2, 0).
        /// </summary>
        private void SetDragPlanePosition(Vector3 worldPosition)
        {
            Vector3 position = transform.InverseTransformPoint(worldPosition);

            switch (axis)
            {
                case Axis.X:
                    position.y = 0;
                    position.z = 0;
                    break;
                case Axis.Y:
                    position.x = 0;
                    position.z = 0;
                    break;
                case Axis.Z:
                    position.x = 0;
                    position.y = 0;
                    break;
            }

            dragPlanePosition = transform.TransformPoint(position);
        }

        private void SetNewAngleToTransform(float angle)
        {
            float unclampedAngel = angle;

            // ClampAngle reads the previous clamped and unclamped angles before both are updated
            // below.
            angle = ClampAngle(angle, lastAngle, lastUnclampedAngle);

            lastUnclampedAngle = unclampedAngel;

            lastAngle = angle;

            Vector3 eulerAngles = GetEulerForPlane(angle);
            transform.localRotation = Quaternion.Euler(eulerAngles);
        }

        /// <summary>
        /// Measured from the parent's zero direction, so the result is an absolute angle, not a
        /// change.
        /// </summary>
        private bool GetAngleFromZeroToMouseInPlane(out float angle)
        {
            Vector3 newForward;

            if (GetVectorToMouseOnPlane(out newForward))
            {
                Vector3 zeroForward = GetZeroForwardForPlane();
                angle = GetDeltaInPlane(zeroForward, newForward);
                return true;
            }
            else
            {
                angle = 0;
                return false;
            }
        }

        /// <summary>
        /// If the object sits 30° from zero and the finger 50°, the offset is 20 and the first move
        /// gives 50 - 20 = 30.
        /// </summary>
        private bool SetMouseOffset()
        {
            Vector3 forward = GetCurrentForwardForPlane();
            Vector3 newForward;

            if (GetVectorToMouseOnPlane(out newForward))
            {
                angleOffset = GetDeltaInPlane(forward, newForward);
                return true;
            }

            return false;
        }

        private bool GetVectorToMouseOnPlane(out Vector3 newForward)
        {
            Plane plane = CreatePlaneFromAxis();
            plane.SetNormalAndPosition(plane.normal, dragPlanePosition);

            // Reads the live position for the finger from DPInput rather than the stored
            // currentTouch position.
            Ray ray = cameraToUse.ScreenPointToRay(DPInput.GetTouch(currentTouch.fingerId).touchPosition);

            float enter;

            // Plane.Raycast gives false when the ray is parallel to the plane or meets it behind
            // the camera.
            if (plane.Raycast(ray, out enter))
            {
                Vector3 grabPointWorld = ray.GetPoint(enter);

                newForward = grabPointWorld - dragPlanePosition;
                newForward.Normalize();
                return true;
            }
            else
            {
                newForward = Vector3.zero;
                return false;
            }
        }

        /// <summary>
        /// Pairs with GetZeroForwardForPlane: forward for X and Y and right for Z, so the offset
        /// and the absolute angle share a reference.
        /// </summary>
        private Vector3 GetCurrentForwardForPlane()
        {
            switch (axis)
            {
                case Axis.X:
                    return transform.forward;
                case Axis.Y:
                    return transform.forward;
                default:
                    return transform.right;
            }
        }

        private Vector3 GetEulerForPlane(float angle)
        {
            Vector3 eulerAngles = Vector3.zero;
            switch (axis)
            {
                case Axis.X:
                    eulerAngles.x = angle;
                    break;
                case Axis.Y:
                    eulerAngles.y = angle;
                    break;
                case Axis.Z:
                    eulerAngles.z = angle;
                    break;
            }
            return eulerAngles;
        }

        /// <summary>
        /// Mathf.DeltaAngle gives the shortest signed step, -180..180, from the last clamped angle.
        /// For example, with maxAngle 90 and a total of 80, a step of 15 makes the total 95 and
        /// aboveMaxDelta -5. The latch becomes Positive, the total returns to 90, and the returned
        /// angle is 5 less. While the latch holds, the angle stays at the last clamped angle until
        /// the finger moves back past its previous unclamped angle; that frame also holds and
        /// clears the latch.
        /// </summary>
        private float ClampAngle(float angle, float current, float lastUnclampedAngle)
        {
            float delta = Mathf.DeltaAngle(current, angle);

            currentAccumulatedAngle += delta;

            float belowMinDelta = 0;
            float aboveMaxDelta = 0;

            if (useMinMax)
            {
                belowMinDelta = minAngle - currentAccumulatedAngle;
                belowMinDelta = Mathf.Max(0, belowMinDelta);

                aboveMaxDelta = maxAngle - currentAccumulatedAngle;
                aboveMaxDelta = Mathf.Min(aboveMaxDelta, 0);
            }

            float accumulatedDelta = belowMinDelta + aboveMaxDelta;

            float reverseDetectionDelta = Mathf.DeltaAngle(lastUnclampedAngle, angle);

            bool reverseDetected = false;

            if (aboveMaxDelta < 0 && allowedDirection == AllowedDirection.Both)
            {
                allowedDirection = AllowedDirection.Positive;
            }
            else if (belowMinDelta > 0 && allowedDirection == AllowedDirection.Both)
            {
                allowedDirection = AllowedDirection.Negative;
            }
            else if (allowedDirection == AllowedDirection.Positive &&
                     reverseDetectionDelta < 0)
            {
                reverseDetected = true;
                allowedDirection = AllowedDirection.Both;
            }
            else if (allowedDirection == AllowedDirection.Negative &&
                     reverseDetectionDelta > 0)
            {
                reverseDetected = true;
                allowedDirection = AllowedDirection.Both;
            }
            else if (allowedDirection != AllowedDirection.Both)
            {
                reverseDetected = true;
            }

            if (reverseDetected)
            {
                angle = current;
                currentAccumulatedAngle -= delta;

                accumulatedDelta = 0;
            }

            currentAccumulatedAngle += accumulatedDelta;

            // Idle rotation stuff
            if (userDragging)
            {
                // For example, a 2° change in a 0.02 s frame is 100°/s, which is clamped to
                // maxIdleSpeed. It is only set during a drag; after release the last value is left
                // to decay.
                idleRotationSpeed = (currentAccumulatedAngle - lastAccumulatedAngle)/Time.deltaTime;
                idleRotationSpeed = Mathf.Clamp(idleRotationSpeed, -maxIdleSpeed, maxIdleSpeed);
            }


            lastAccumulatedAngle = currentAccumulatedAngle;

            angle += accumulatedDelta;

            return angle;
        }

        /// <summary>
        /// Falls back to the world axes when there is no parent.
        /// </summary>
        private Vector3 GetZeroForwardForPlane()
        {
            Transform parent = transform.parent;

            switch (axis)
            {
                case Axis.X:
                case Axis.Y:
                    return parent != null ? parent.forward : Vector3.forward;
                default:
                    return parent != null ? parent.right : Vector3.right;
            }
        }

        /// <summary>
        /// The swaps and sign flips move each direction's two in-plane local components into x and
        /// y for the XY-plane angle helper. For Axis.Y, the old x is copied into y before x is
        /// overwritten.
        /// </summary>
        private float GetDeltaInPlane(Vector3 from, Vector3 to)
        {
            Vector3 newFromInLocal = transform.InverseTransformDirection(from);
            Vector3 newToInLocal = transform.InverseTransformDirection(to);

            switch (axis)
            {
                case Axis.X:
                    newFromInLocal.x = newFromInLocal.z;
                    newToInLocal.x = newToInLocal.z;
                    break;
                case Axis.Y:
                    newFromInLocal.y = newFromInLocal.x;
                    newFromInLocal.x = -newFromInLocal.z;
                    newToInLocal.y = newToInLocal.x;
                    newToInLocal.x = -newToInLocal.z;
                    break;
                case Axis.Z:
                    newFromInLocal.x = -newFromInLocal.x;
                    newToInLocal.x = -newToInLocal.x;
                    break;
            }

            return Vector3Helper.GetAngleInXYPlane(newFromInLocal, newToInLocal);
        }

        /// <summary>
        /// The normal is the chosen local axis in world space. GetVectorToMouseOnPlane moves the
        /// plane along that normal to dragPlanePosition.
        /// </summary>
        private Plane CreatePlaneFromAxis()
        {
            Vector3 normal = Vector3.zero;
            switch (axis)
            {
                case Axis.X:
                    normal = transform.right;
                    break;
                case Axis.Y:
                    normal = transform.up;
                    break;
                case Axis.Z:
                    normal = transform.forward;
                    break;
            }
            return new Plane(normal, transform.position);
        }

        public enum AllowedDirection
        {
            Both,
            Positive,
            Negative
        }
    }
}
