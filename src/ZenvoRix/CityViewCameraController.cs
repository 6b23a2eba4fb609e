/*
 * Drives a camera from touch gestures by moving an invisible goal object and easing the camera
 * toward it each frame. Awake creates the goal at the camera's pose and subscribes to pinch, twist
 * and touch-move events. It also raycasts from the goal to find the point and distance used for
 * orbiting and zooming. One-finger moves pan the goal horizontally inside an optional box, twists
 * orbit it around that point, and pinches slide it along the camera's view line within zoomMin and
 * zoomMax. OnDestroy removes the three subscriptions.
 */
namespace ZenvoRix
{
    using ZenvoRix;
    using UnityEngine;

    [RequireComponent(typeof(Camera))]
    public class CityViewCameraController : MonoBehaviour
    {
        [SerializeField]
        private PinchZoomType pinchZoomType;

        [Space(10)]
        [SerializeField]
        private BoxCollider moveArea;
        [SerializeField]
        private float zoomMin = 4;

        [SerializeField]
        private float zoomMax = 13;

        [SerializeField]
        private float chnagePositionZoomSpeed = 0.5f;

        [SerializeField]
        private float orthoZoomSpeed = 0.5f; // The rate of change of the orthographic size in orthographic mode.
        [SerializeField]
        private float perspectiveZoomSpeed = 0.5f; // The rate of change of the field of view in perspective mode.
        [SerializeField]
        private float pinchDeltaSensitivity = 0.75f;

        [Space(10)]
        [SerializeField]
        private float onTwistRotateSpeed = 1;

        [SerializeField]
        private float onSlideRotateSpeed = 1;

        [SerializeField]
        private float onPanMoveSpeed;

        [Space(10)]
        [SerializeField]
        private float smoothing = 1f;

        private float onPanMoveSpeedOrginal;
        private Camera dpCamera;
        private DPGestureReceiver dpGestureReceiver;
        private DPTouchEventSender dpTouchEventSender;

        [SerializeField]
        private bool enableMovement = true;

        private GameObject pointToReach;
        private GameObject positionToReach;
        public float distance; // 타겟과 카메라의 거리
        private float desiredDistance;
        private Vector3 targetPosition; // 카메라가 보고있는 중심점

        public bool EnableMovement
        {
            get { return enableMovement; }
            set { enableMovement = value; }
        }

        public GameObject PointToReach
        {
            get { return pointToReach; }
            set { pointToReach = value; }
        }

        /// <summary>
        /// Takes the first thing hit straight ahead of the goal as the orbit point; with no hit,
        /// the previous point and distance are kept.
        /// </summary>
        private void UpdateTargetPositionandDistance()
        {
            RaycastHit hit;
            if (Physics.Raycast(pointToReach.transform.position, pointToReach.transform.forward, out hit))
            {
                distance = Vector3.Distance(transform.position, hit.point);
                desiredDistance = distance;
                targetPosition = hit.point;
            }

        }

        private void Awake()
        {
            onPanMoveSpeedOrginal = onPanMoveSpeed;
            dpGestureReceiver = DPGestureReceiver.Instance;
            dpGestureReceiver.OnPinch += OnPinch;
            dpGestureReceiver.OnTwist += DpGestureReceiver_OnTwist;
            dpTouchEventSender = DPTouchEventSender.Instance;
            dpTouchEventSender.OnTouching += DpTouchEventSender_OnTouching;

            dpCamera = GetComponent<Camera>();
            pointToReach = new GameObject("PointToReach");
            pointToReach.transform.position = dpCamera.transform.position;
            pointToReach.transform.rotation = dpCamera.transform.rotation;
            UpdateTargetPositionandDistance();
        }

        /// <summary>
        /// Clamps each axis into the box's world bounds; with no box the position is returned
        /// unchanged.
        /// </summary>
        public Vector3 ConstrainToMoveArea(Vector3 position)
        {
            if (moveArea != null)
            {
                var min = moveArea.bounds.min;
                var max = moveArea.bounds.max;
                position.x = Mathf.Clamp(position.x, min.x, max.x);
                position.y = Mathf.Clamp(position.y, min.y, max.y);
                position.z = Mathf.Clamp(position.z, min.z, max.z);
            }
            return position;
        }

        private void Update()
        {
            // The camera sits on this object, so this eases it toward the goal by the fraction
            // Time.deltaTime * smoothing each frame, e.g. about 1/60 of the remaining gap at 60
            // fps with smoothing 1.
            transform.position = Vector3.Lerp(dpCamera.transform.position, pointToReach.transform.position, Time.deltaTime * smoothing);
            transform.rotation = Quaternion.Lerp(dpCamera.transform.rotation, pointToReach.transform.rotation, Time.deltaTime * smoothing);
        }

        private void DpGestureReceiver_OnTwist(float turnAngleDelta)
        {
            Vector3 camTargetOldPosition = targetPosition;
            // Orbits the goal about world up through the last raycast point; a larger
            // onTwistRotateSpeed slows the turn.
            pointToReach.transform.RotateAround(camTargetOldPosition, Vector3.up, turnAngleDelta / onTwistRotateSpeed);
        }

        private void DpTouchEventSender_OnTouching(DPTouch touch)
        {
            if (DPInput.TouchCount == 1 && EnableMovement)
            {
                // Moves against the finger in the goal's own x/y plane and clamps to the box, then
                // keeps only the horizontal part so panning never changes height.
                Vector3 updatedPosition = ConstrainToMoveArea((pointToReach.transform.TransformPoint(new Vector3(-touch.deltaPosition.x * onPanMoveSpeed, -touch.deltaPosition.y * onPanMoveSpeed, 0))));
                Vector3 panOffset = updatedPosition - pointToReach.transform.position;
                panOffset.y = 0;

                pointToReach.transform.position += panOffset;
                // Sets pan speed for the next move: with zoomMax 13 the cut-off is about 8.67,
                // below which speed is the original divided by 1.5; otherwise it is multiplied by
                // 1.5.
                if (distance < zoomMax / 1.5f)
                {
                    onPanMoveSpeed = onPanMoveSpeedOrginal / 1.5f;
                }
                else
                {
                    onPanMoveSpeed = onPanMoveSpeedOrginal * 1.5f;
                }
            }
        }

        private void OnPinch(float deltaMagnitudeDiff)
        {
            // Refreshes the orbit point first so the zoom slides toward whatever is currently
            // ahead of the goal.
            UpdateTargetPositionandDistance();
            PinchZoom(deltaMagnitudeDiff);
        }

        private void PinchZoom(float deltaMagnitudeDiff)
        {
            if (Mathf.Abs(deltaMagnitudeDiff) > pinchDeltaSensitivity)
            {

                switch (pinchZoomType)
                {
                    case PinchZoomType.ChangeCameraPosition:
                        // Subtracting the negated delta adds it: distance 8, delta 3 and speed 0.5
                        // give 9.5, so a positive delta, from fingers closing, moves the camera
                        // out.
                        distance = Mathf.Clamp(distance - -deltaMagnitudeDiff * chnagePositionZoomSpeed, zoomMin, zoomMax);
                        // Uses the camera's current forward, not the goal's, to place the goal
                        // that distance back from the orbit point.
                        Vector3 desiredPosition = -(transform.forward * distance) + targetPosition;
                        pointToReach.transform.position = desiredPosition;

                        break;
                    case PinchZoomType.ChangeCameraViewSize:
                        break;
                }

            }
        }


        private void OnDestroy()
        {
            // Detaches the handlers Awake added; the gesture receiver persists across scene loads
            // and would otherwise keep calling them.
            dpGestureReceiver.OnPinch -= OnPinch;
            dpGestureReceiver.OnTwist -= DpGestureReceiver_OnTwist;
            dpTouchEventSender.OnTouching -= DpTouchEventSender_OnTouching;
        }

        private enum PinchZoomType
        {
            ChangeCameraPosition,
            ChangeCameraViewSize
        }
    }
}
