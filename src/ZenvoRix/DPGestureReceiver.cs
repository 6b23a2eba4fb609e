/*
 * Turns exactly two simultaneous touches into pinch and twist events each frame. A lazily created
 * instance that persists across scene loads polls DPInput in Update and compares each touch with
 * its position a frame earlier. It raises OnPinch or OnTwist only when the change passes a small
 * threshold, scaling the value first. The static fields expose the same values for the current
 * frame and read zero otherwise.
 */
using UnityEngine;

namespace ZenvoRix
{
    public class DPGestureReceiver : MonoBehaviour
    {
        private const float minTurnAngle = 0.1f;
        private const float pinchTurnRatio = Mathf.PI / 2;

        private const float pinchRatio = 2f;
 
        private const float minPinchDistance = .75f;

        public delegate void DPInputPinchHandler(float pinchDistanceDelta);
        public event DPInputPinchHandler OnPinch; // touching callback

        public delegate void DPInputTwistHandler(float turnAngleDelta);
        public event DPInputTwistHandler OnTwist; // touching callback

        private static bool initialized;
        public static float turnAngleDelta;
        public static float turnAngle;
        public static float pinchDistanceDelta;
        public static float pinchDistance;

        private static DPGestureReceiver instance = null;
        public static DPGestureReceiver Instance
        {
            get
            {
                
                // The flag stays true after OnDestroy clears instance, so from then on this
                // returns null instead of creating another object.
                if (!initialized)
                {
                    var receiverObject = new GameObject("DPGestureReceiver");
                    DontDestroyOnLoad(receiverObject);
                    instance = receiverObject.AddComponent<DPGestureReceiver>();
                    initialized = true;
                }
                return instance;
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        // Update is called once per frame
        private void Update()
        {
            CheckHasEventToSend();
        }

        private void CheckHasEventToSend()
        {
            // Cleared every frame so earlier values never linger when the touch count is not two.
            turnAngle = turnAngleDelta = 0;
            pinchDistance = pinchDistanceDelta = 0;
            

            if (DPInput.TouchCount == 2)
            {
                DPTouch touch0 = DPInput.Touches[0];
                DPTouch touch1 = DPInput.Touches[1];

                Vector2 lastPosition0 = touch0.touchPosition - touch0.deltaPosition;
                Vector2 lastPosition1 = touch1.touchPosition - touch1.deltaPosition;

                // amount of separation between the two touches last frame
                float lastSeparation = (lastPosition0 - lastPosition1).magnitude;
                // amount of separation between the two touches now
                float separation = (touch0.touchPosition - touch1.touchPosition).magnitude;

                pinchDistance = separation;
                // Positive when the fingers moved closer: a last separation of 200 and a current
                // one of 198 give 2, past the 0.75 threshold, then doubled to 4.
                pinchDistanceDelta = lastSeparation - separation;
                if (Mathf.Abs(pinchDistanceDelta) > minPinchDistance)
                {
                    pinchDistanceDelta *= pinchRatio;
                    if (OnPinch != null)
                    {
                        OnPinch(pinchDistanceDelta);
                    }
                }
                else
                {
                    pinchDistance = pinchDistanceDelta = 0;
                }

                turnAngle = Angle(touch0.touchPosition, touch1.touchPosition);
                float lastTurnAngle = Angle((touch0.touchPosition - touch0.deltaPosition), (touch1.touchPosition- touch1.deltaPosition));

                // Mathf.DeltaAngle takes the short way round, so 359° to 1° is 2°, which is then
                // scaled by π/2 to about 3.14.
                turnAngleDelta = Mathf.DeltaAngle(lastTurnAngle, turnAngle);
                if (Mathf.Abs(turnAngleDelta) > minTurnAngle)
                {
                    turnAngleDelta *= pinchTurnRatio;
                    if (OnTwist != null)
                    {
                        OnTwist(turnAngleDelta);
                    }
                }
                else
                {
                    turnAngle = turnAngleDelta = 0;
                }
            }
        }

        /// <summary>
        /// Counterclockwise angle in degrees of the direction from pos1 to pos2, from 0 up to 360.
        /// </summary>
        static float Angle(Vector2 pos1, Vector2 pos2)
        {
            Vector2 from = pos2 - pos1;
            Vector2 to = new Vector2(1, 0);

            float angle = Vector2.Angle(from, to);
            Vector3 cross = Vector3.Cross(from, to);

            // With to = (1, 0) the cross product's z is -from.y, so downward directions are
            // mirrored; e.g. straight down reads 270 rather than 90.
            if (cross.z > 0)
            {
                angle = 360f - angle;
            }

            return angle;
        }
    }
}
