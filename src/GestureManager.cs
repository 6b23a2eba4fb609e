/*
 * Turns raw touch callbacks into two-finger camera gestures: tilt, yaw and zoom events. The first
 * touch becomes the first finger. A second touch is accepted only during a short window, and that
 * window counts down only while the first finger reports moves. While both fingers are held, one
 * position per finger is collected; once both have reported, the pair is compared with the stored
 * positions to choose a gesture. The pair then becomes the new stored baseline, so rotation must
 * run before the overwrite and zoom after it.
 */
using ZenvoRix;
using UnityEngine;

public class GestureManager
{
    public delegate void GestureYRotate(float deltaYawRotation, Vector2 otherFingerPositionScreenSpace);
    public delegate void GestureXRotate(float deltaXRotation);
    public event GestureYRotate OnYRotate;
    public event GestureXRotate OnXRotate;
    public delegate void GestureZoom(float deltaFingerDistanceScreenSpace);
    public event GestureZoom OnZoom;

    /// <summary>
    /// Null when no finger is tracked; OnTouching evaluates gestures only when both fingers are
    /// set, which FingerDistance requires.
    /// </summary>
    private GestureFingerInstance rotateFirstFinger;
    private GestureFingerInstance rotateSecondFinger;

    /// <summary>
    /// Finger spacing at the last evaluated pair, so each zoom event carries only the change since
    /// then.
    /// </summary>
    private float originalFingerDistance;
    /// <summary>
    /// One flag per finger, set when that finger's first position of the current pair arrives;
    /// later reports of the same finger are ignored until both flags are set and then cleared.
    /// </summary>
    private bool[] twoFingerTouching = new bool[2] ;
    private Vector2[] tempFingerPosition = new Vector2[] { Vector2.zero, Vector2.zero };
    private bool checkRotate;
    /// <summary>
    /// Seconds left in which a second touch is accepted; starts at 0.1 on the first touch, drops
    /// only while the first finger reports moves, and is set to -1 when the first finger lifts.
    /// </summary>
    private float checkTwoFingerCoundown;

    public GestureManager(bool checkRotate)
    {
        this.checkRotate = checkRotate;
    }

    public void OnTouchDown(DPTouch touch)
    {
        if (rotateFirstFinger == null)
        {
            rotateFirstFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
            checkTwoFingerCoundown = 0.1f;
        }
        else if (checkTwoFingerCoundown> 0 && rotateFirstFinger.FingerID != touch.fingerId && rotateSecondFinger == null)
        {
            // A different finger inside the window becomes the second finger; a third touch is
            // ignored because rotateSecondFinger is already set.
            rotateSecondFinger = new GestureFingerInstance(touch.fingerId, touch.touchPosition);
            originalFingerDistance = this.FingerDistance();
            twoFingerTouching[0] = false;
            twoFingerTouching[1] = false;
        }
    }

    public void OnTouchUp(DPTouch touch)
    {
        if (rotateFirstFinger != null)
        {
            if (touch.fingerId == rotateFirstFinger.FingerID)
            {
                // Lifting the first finger closes the window; a remaining second finger stays
                // tracked, but no gesture runs until a new touch becomes the first finger.
                rotateFirstFinger = null;
                twoFingerTouching[0] = false;
                checkTwoFingerCoundown = -1;
            }
        }

        if (rotateSecondFinger != null)
        {
            if (touch.fingerId == rotateSecondFinger.FingerID)
            {
                rotateSecondFinger = null;
                twoFingerTouching[1] = false;
            }
        }
    }

    public void OnTouching(DPTouch touch)
    {
        if (rotateFirstFinger != null)
        {
            if (rotateFirstFinger.FingerID == touch.fingerId && checkTwoFingerCoundown > 0)// rotateFirstFinger gonna move one frame after new touch down, wait for check two finger
            {
                checkTwoFingerCoundown -= Time.deltaTime;
            }
            if (rotateSecondFinger != null)
            {
                if (!twoFingerTouching[0] && touch.fingerId == rotateFirstFinger.FingerID)
                {
                    twoFingerTouching[0] = true;
                    tempFingerPosition[0] = touch.touchPosition;
                }
                if (!twoFingerTouching[1] && touch.fingerId == rotateSecondFinger.FingerID)
                {
                    twoFingerTouching[1] = true;
                    tempFingerPosition[1] = touch.touchPosition;
                }

                // Deltas are computed only once both fingers have reported since the last
                // evaluated pair; the flags are cleared first so the next pair starts empty.
                if (twoFingerTouching[0] && twoFingerTouching[1])
                {
                    twoFingerTouching[0] = false;
                    twoFingerTouching[1] = false;
                    float firstYChange = tempFingerPosition[0].y - rotateFirstFinger.FingerPositionScreenSpace.y;
                    float secondYchange = tempFingerPosition[1].y - rotateSecondFinger.FingerPositionScreenSpace.y;
                    float firstXChange = tempFingerPosition[0].x - rotateFirstFinger.FingerPositionScreenSpace.x;
                    float secondXChange = tempFingerPosition[1].x - rotateSecondFinger.FingerPositionScreenSpace.x;
                    if (checkRotate)
                    {
                        bool twoFingerMove = true;
                        // Both fingers moving the same vertical way (product above zero) tilts by
                        // the signed smaller change, e.g. +12 and +30 give 12, while -12 and -30
                        // give -30.
                        if (firstYChange * secondYchange > 0)
                        {
                            if (OnXRotate != null)
                            {
                                OnXRotate(secondYchange > firstYChange ? firstYChange : secondYchange);
                            }
                            twoFingerMove = false;
                        }
                        // Agreement on the horizontal axis pans yaw, so a diagonal pair can raise
                        // both tilt and yaw; the twist path runs only when neither axis agrees.
                        if (firstXChange * secondXChange > 0)
                        {
                            MoveTwoFingersToRotate(firstXChange, secondXChange);
                            twoFingerMove = false;
                        }
                        if (twoFingerMove)
                        {
                            this.ProcessRotateTwoFingers();
                        }
                    }

                    // ProcessRotateTwoFingers above compares the stored positions with the
                    // collected ones, and ProcessZoom below measures the newly stored spacing, so
                    // this overwrite must sit between them.
                    rotateFirstFinger.FingerPositionScreenSpace = tempFingerPosition[0];
                    rotateSecondFinger.FingerPositionScreenSpace = tempFingerPosition[1];
                    this.ProcessZoom();
                }
            }
        }
    }

    private void ProcessRotateTwoFingers()
    {
        // Calculate angle from origin to each finger, this gives the yaw the screen is currently at.
        if (OnYRotate != null)
        {

            // Get previous angle
            Vector2 normRotateTwoFingers = (rotateSecondFinger.FingerPositionScreenSpace - rotateFirstFinger.FingerPositionScreenSpace).normalized;
            // Get current angle
            Vector2 normRotateTwoFingersLast = (tempFingerPosition[1] - tempFingerPosition[0]).normalized;
            // Adding Vector2.right to a unit vector gives a vector bisecting it and the x axis, so
            // its angle is half the original and lies within -π/2 to π/2.
            normRotateTwoFingers = (normRotateTwoFingers + Vector2.right).normalized;
            normRotateTwoFingersLast = (normRotateTwoFingersLast + Vector2.right).normalized;

            float angle0 = ClampAtan2(normRotateTwoFingers);
            float angle1 = ClampAtan2(normRotateTwoFingersLast);
            // Doubling restores the full difference, previous minus current, which is then wrapped
            // into -π..π; e.g. previous 170° and current 190° halve to 85° and -85°, and 170°
            // doubled is 340°, wrapped to -20°.
            float deltaAngle = (angle0 - angle1) * 2;
            if (deltaAngle > Mathf.PI)
                deltaAngle -= 2 * Mathf.PI;
            else if (deltaAngle < -Mathf.PI)
                deltaAngle += 2 * Mathf.PI;
            RotateY(deltaAngle);
        }
    }

    private void MoveTwoFingersToRotate(float firstX, float secondX)
    {
        // Turns the smaller signed horizontal change into a negated fraction of twice the screen
        // width; e.g. 50 and 80 px on a 1000 px screen give -0.1, which RotateY turns into about
        // -1.15.
        RotateY(-(secondX > firstX ? firstX : secondX) / Screen.width*2);
    }

    private void RotateY(float deltaMove)
        {
        if (OnYRotate != null)
        {
            // Radians to degrees, scaled down by 5, so π/2 becomes 18.
            OnYRotate(deltaMove * (360 / (2 * Mathf.PI)) / 5, Vector2.zero);
        }
    }

    /// <summary>
    /// Zoom
    /// </summary>
    private void ProcessZoom()
    {
        // The baseline is updated only inside this branch, so a pair that starts with both fingers
        // on the same spot never zooms; positive values mean the fingers moved closer.
        if (OnZoom != null && originalFingerDistance != 0)
        {
            float currentFingerDistance = this.FingerDistance();
            OnZoom(originalFingerDistance - currentFingerDistance);
            originalFingerDistance = currentFingerDistance;
        }
    }

    /// <summary>
    /// Returns Mathf.Atan2(y, x), or 0 when x is 0; after the half-angle step x is 0 only when the
    /// sum vector is zero.
    /// </summary>
    private float ClampAtan2(float x, float y)
    {
        float value = 0;
        if (x == 0)
        {
            value = 0;
        }
        else
        {
            value = Mathf.Atan2(y, x);
        }
        return value;
    }

    private float ClampAtan2(Vector2 position)
    {
            return ClampAtan2(position.x, position.y);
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

    private float FingerDistance()
    {
        return Mathf.Abs(Vector2.Distance(rotateSecondFinger.FingerPositionScreenSpace, rotateFirstFinger.FingerPositionScreenSpace));
    }

    private class GestureFingerInstance
    {
        public float FingerID;
        public Vector2 FingerPositionScreenSpace;

        public GestureFingerInstance(float fingerID, Vector2 fingerPositionScreenSpace)
        {
            FingerID = fingerID;
            FingerPositionScreenSpace = fingerPositionScreenSpace;
        }
    }
}
