/*
 * Turns touch events from DPTouchEventSender into camera gestures once Init has subscribed it. The
 * first touch becomes the first finger and any different later touch becomes the second, with no
 * timing window. The static isTwoFinger and IsTwoFingerChange report the finger mode to other code
 * and change only on a real switch. With two fingers and at least one listener, one position per
 * finger is collected. A pair moving the same way on both axes raises tilt and pan-style yaw, and
 * any other pair raises a twist yaw. Every pair then becomes the stored baseline before zoom is
 * measured.
 */
using ZenvoRix;
using System;
using UnityEngine;

public class RotateGesture
{
    public delegate void GestureXRotate(float deltaXRotation);
    public delegate void GestureYRotate(float deltaYawRotation, Vector2 otherFingerPositionScreenSpace);
    public delegate void GestureDrag(Vector2 deltaDragScreenSpace, Vector2 previousFingerPositionScreenSpace, Vector2 newFingerPositionScreenSpace);
    public delegate void GestureZoom(float deltaFingerDistanceScreenSpace);
    public event GestureXRotate OnXRotate;
    public event GestureYRotate OnYRotate;
    public event GestureDrag OnDrag;
    public event GestureZoom OnZoom;
    private GestureFingerInstance firstFinger;
    private GestureFingerInstance secondFinger;

    private float originalFingerDistance;
    /// <summary>
    /// Static, so shared by every RotateGesture; SetTwoFinger keeps it and the callback in step.
    /// </summary>
    public static bool isTwoFinger = false;

    private bool[] twoFingerTouching = new bool[2];
    private Vector2[] tempFingerPosition = new Vector2[] { Vector2.zero, Vector2.zero };
    /// <summary>
    /// Raised by SetTwoFinger only when isTwoFinger actually changes, not again on every two-finger
    /// move.
    /// </summary>
    public static Action<bool> IsTwoFingerChange;

    public void Init()
    {
        // Must run before gestures can be reported, since the three handlers are attached only
        // here.
        DPTouchEventSender.Instance.OnTouchUp += OnTouchUp;
        DPTouchEventSender.Instance.OnTouching += OnTouching;
        DPTouchEventSender.Instance.OnTouchDown += OnTouchDown;
    }

    public void OnTouchDown(DPTouch touch)
    {
        if (firstFinger == null)
        {
            // A fresh first finger always means single-finger mode.
            this.SetTwoFinger(false);
            firstFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
        }
        else if (firstFinger.FingerID != touch.fingerId && secondFinger == null)
        {
            // Any different touch becomes the second finger while none is held; a third touch is
            // ignored.
            secondFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
            originalFingerDistance = this.FingerDistance();
            twoFingerTouching[0] = false;
            twoFingerTouching[1] = false;
            this.SetTwoFinger(true);
        }
    }

    private void SetTwoFinger(bool isTwo)
    {
        if (isTwo != isTwoFinger)
        {
            isTwoFinger = isTwo;
            if (IsTwoFingerChange != null)
            {
                IsTwoFingerChange(isTwo);
            }
        }
    }

    public void OnTouchUp(DPTouch touch)
    {
        // The second finger is checked before the first, and lifting either drops two-finger mode;
        // if the first lifts while the second stays, OnTouching stops at its null check until a
        // new touch takes the first slot.
        if (secondFinger != null)
        {
            if (touch.fingerId == secondFinger.FingerID)
            {
                secondFinger = null;
                this.SetTwoFinger(false);
                twoFingerTouching[1] = false;
            }
        }

        if (firstFinger != null)
        {
            if (touch.fingerId == firstFinger.FingerID)
            {
                firstFinger = null;
                this.SetTwoFinger(false);
                twoFingerTouching[0] = false;
            }
        }
    }

    public void OnTouching(DPTouch touch)
    {
        if (firstFinger == null)
        {
            this.SetTwoFinger(false);
            return;
        }

        // Is in the drag/rotate only mode
        if (secondFinger == null)
        {
            this.SetTwoFinger(false);
            if (touch.fingerId == firstFinger.FingerID)
            {
            }
        }   // User is in two finger mode
        else
        {
            // Without any tilt, yaw or zoom listener the two-finger branch does nothing, so
            // isTwoFinger is not reasserted here either.
            if (OnZoom != null || OnYRotate != null || OnXRotate != null)
            {
                SetTwoFinger(true);
                // Keeps only each finger's first report for the current pair; repeats from one
                // finger before the other arrives are dropped.
                if (!twoFingerTouching[0] && touch.fingerId == firstFinger.FingerID)
                {
                    twoFingerTouching[0] = true;
                    tempFingerPosition[0] = touch.touchPosition ;
                }
                if (!twoFingerTouching[1] && touch.fingerId == secondFinger.FingerID)
                {
                    twoFingerTouching[1] = true;
                    tempFingerPosition[1] = touch.touchPosition ;
                }

                if (twoFingerTouching[0] && twoFingerTouching[1])
                {
                    twoFingerTouching[0] = false;
                    twoFingerTouching[1] = false;
                    float firstYChange = tempFingerPosition[0].y - firstFinger.FingerPositionScreenSpace.y;
                    float secondYchange = tempFingerPosition[1].y - secondFinger.FingerPositionScreenSpace.y;
                    float firstXChange = tempFingerPosition[0].x - firstFinger.FingerPositionScreenSpace.x;
                    float secondXChange = tempFingerPosition[1].x - secondFinger.FingerPositionScreenSpace.x;

                    // Zero counts as agreeing, so a pair where one finger stays still on an axis
                    // takes the tilt and pan path rather than the twist.
                    if (firstXChange * secondXChange >= 0 && firstYChange * secondYchange >= 0)
                    {
                        // Tilt only when listened to and each finger moved over 10 px vertically.
                        // E.g. -15 and -30 tilt by -30/5 = -6.
                        if (OnXRotate != null && firstYChange * secondYchange >= 0 && Math.Abs(firstYChange) > 10 && Math.Abs(secondYchange) > 10)
                        {
                            float deltaMoveX = (secondYchange > firstYChange ? firstYChange : secondYchange) / 5;
                            OnXRotate(deltaMoveX);
                        }
                        // Unity screen y grows upward, so yaw is inverted when both stored fingers
                        // sit in the lower half of the screen.
                        int yawDirection = (secondFinger.FingerPositionScreenSpace.y < Screen.height / 2 && firstFinger.FingerPositionScreenSpace.y < Screen.height / 2) ? -1 : 1;

                        // Smaller signed horizontal change over 10: 40 and 60 px to the right give
                        // 4, sent as 4 in the upper half and -4 in the lower half.
                        float deltaMove = (secondXChange > firstXChange ? firstXChange : secondXChange) / 10;
                        if (OnYRotate != null)
                        {
                            OnYRotate(yawDirection * deltaMove, Vector2.zero);
                        }
                    }
                    else
                    {
                        ProcessRotateTwoFingers();
                    }

                    // Stored before zoom so FingerDistance measures the new spacing; the rotation
                    // code above needed the old stored values.
                    firstFinger.FingerPositionScreenSpace = tempFingerPosition[0];
                    secondFinger.FingerPositionScreenSpace = tempFingerPosition[1];
                    this.ProcessZoom();
                }
            }
        }
    }

    /// <summary>
    /// Finger Single Move , just Drag
    /// </summary>
    private void ProcessDrag(DPTouch touch)
    {
        if (OnDrag != null)
        {
            OnDrag(touch.deltaPosition, this.firstFinger.FingerPositionScreenSpace, touch.touchPosition);
            this.firstFinger.FingerPositionScreenSpace = touch.touchPosition;
        }
    }

    /// <summary>
    /// two Finger Move, Rotate The Model Y
    /// </summary>
    private void ProcessRotateTwoFingers()
    {
        // Calculate angle from origin to each finger, this gives the yaw the screen is currently at.
        if (OnYRotate != null)
        {
            
            // Get previous angle
            Vector2 normRotateTwoFingers = (secondFinger.FingerPositionScreenSpace - firstFinger.FingerPositionScreenSpace).normalized;
            // Get current angle
            Vector2 normRotateTwoFingersLast = (tempFingerPosition[1] - tempFingerPosition[0]).normalized;

            // Full atan2 angles of the previous and the current finger-to-finger direction;
            // ClampAtan2 takes y first.
            float angle0 = ClampAtan2(normRotateTwoFingers.y, normRotateTwoFingers.x);
            float angle1 = ClampAtan2(normRotateTwoFingersLast.y, normRotateTwoFingersLast.x);
            // Previous minus current, wrapped into -π..π: previous 170° and current -170° give
            // 340°, which wraps to -20° and is sent as -20 degrees.
            float deltaAngle = angle0 - angle1;
            if (deltaAngle > 0 && deltaAngle > Mathf.PI)
                deltaAngle -= 2 * Mathf.PI;
            if (deltaAngle < 0 && deltaAngle < -Mathf.PI)
                deltaAngle += 2 * Mathf.PI;
           
            float angle = Mathf.Rad2Deg * deltaAngle;
            OnYRotate(angle, Vector2.zero);
        }

    }
    private void MoveFingerToRotate()
    {

    }
    /// <summary>
    /// Zoom
    /// </summary>
    private void ProcessZoom()
    {
        if (OnZoom != null && originalFingerDistance != 0)
        {
            float currentFingerDistance = this.FingerDistance();
            // Sends the spacing change since the last pair, positive when the fingers closed; a
            // zero starting spacing is never updated here, so that pair never zooms.
            OnZoom(originalFingerDistance - currentFingerDistance);
            originalFingerDistance = currentFingerDistance;
        }
    }

    /// <summary>
    /// With x at 0 this returns π/2, -π/2 or 0 by the sign of y. Otherwise it matches
    /// Mathf.Atan2(y, x).
    /// </summary>
    private float ClampAtan2(float y, float x)
    {
        if(x == 0)
        {
            if (y > 0)
            {
                return Mathf.PI / 2;
            }
            else if (y < 0)
            {
                return -Mathf.PI / 2;
            }
            else return 0;
        }
        
        return Mathf.Atan2(y, x);
    }

    private Vector2 NormalizeVector2(Vector2 vector2)
    {
        Vector2 result;
        result = new Vector2();
        float value = Mathf.Abs(vector2.x) + Mathf.Abs(vector2.y);
        result.x = vector2.x / value;
        result.y = vector2.y /= value;

        return result;
    }

    /// <summary>
    /// Fingers the distance.
    /// </summary>
    /// <returns>The distance.</returns>
    private float FingerDistance()
    {
        return Mathf.Abs(Vector2.Distance(secondFinger.FingerPositionScreenSpace, firstFinger.FingerPositionScreenSpace));
    }

    private class GestureFingerInstance
    {
        /// <summary>
        /// Matched against touch.fingerId on every callback.
        /// </summary>
        public float FingerID;
        public Vector2 FingerPositionScreenSpace;

        public GestureFingerInstance(float fingerID, Vector2 fingerPositionScreenSpace)
        {
            FingerID = fingerID;
            FingerPositionScreenSpace = fingerPositionScreenSpace;
        }
    }
}
