/*
 * Raises or lowers a car lift on touch by playing matching lever and lift clips with a sound, then
 * flips the lift state once the lift clip's length has passed. A touch is ignored while the red
 * car is moving or either animation is playing. RedCar reads LiftIsDown, IsMoving and
 * CarAttachPoint to decide whether it may drive and where to attach once it is inside.
 */
using UnityEngine;

public class CarLiftLever : RPMTouchInteract
{
    [SerializeField] private RedCar redCar;
    [SerializeField] private Animation leverAnimation;
    [SerializeField] private Animation liftAnimation;

    [SerializeField] private AnimationClip leverMoveDownAnimation;
    [SerializeField] private AnimationClip leverMoveUpAnimation;
    [SerializeField] private AnimationClip liftMoveDownAnimation;
    [SerializeField] private AnimationClip liftMoveUpAnimation;

    [SerializeField] private Transform carAttachPoint;

    /// <summary>
    /// Set in the inspector as the starting position, and it picks the direction of the next touch:
    /// down means the next move goes up.
    /// </summary>
    [SerializeField] private bool liftIsDown = true;

    [SerializeField] private string liftUpSound;
    [SerializeField] private string liftDownSound;

    /// <summary>
    /// True from the touch until OnAnimationFinish runs, so RedCar refuses to drive during the
    /// whole move.
    /// </summary>
    private bool isMoving;

    public bool LiftIsDown
    {
        get
        {
            return liftIsDown;
        }
    }

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }

    public Transform CarAttachPoint
    {
        get
        {
            return carAttachPoint;
        }
    }

    protected override void DoTouchInteract()
    {
        if (!redCar.IsMoving && !liftAnimation.isPlaying && !leverAnimation.isPlaying)
        {
            // Keeps at most one finish call pending, so liftIsDown is flipped only once per move.
            CancelInvoke("OnAnimationFinish");

            isMoving = true;

            if (liftIsDown)
            {
                leverAnimation.Play(leverMoveUpAnimation.name);
                liftAnimation.Play(liftMoveUpAnimation.name);
                RolePlaySoundHelper.PlaySound(liftUpSound);

                // The state flips when the lift clip ends, whatever the lever clip's length is.
                Invoke("OnAnimationFinish", liftAnimation.GetClip(liftMoveUpAnimation.name).length);
            }
            else
            {
                leverAnimation.Play(leverMoveDownAnimation.name);
                liftAnimation.Play(liftMoveDownAnimation.name);
                RolePlaySoundHelper.PlaySound(liftDownSound);

                Invoke("OnAnimationFinish", liftAnimation.GetClip(liftMoveDownAnimation.name).length);
            }
        }
    }

    /// <summary>
    /// Flips the state, e.g. a lift that was down before a move up is marked up here.
    /// </summary>
    private void OnAnimationFinish()
    {
        if (liftIsDown)
        {
            liftIsDown = false;
        }
        else
        {
            liftIsDown = true;
        }

        isMoving = false;
    }
}
