/*
 * Moves a gas pump into or out of the red car on touch. This happens only while the car is outside
 * and still and the pump itself is not moving. A finish timer flips isInCar, and on arrival it
 * starts a pumping sound whose id is kept so leaving can stop it. RedCar reads IsInCar to refuse
 * driving while the pump is in.
 */
using UnityEngine;

public class GasPump : RPMTouchInteract
{
    [SerializeField] private RedCar redCar;
    [SerializeField] private Animation gasPumpAnimation;
    [SerializeField] private AnimationClip goInCarAnimation;
    [SerializeField] private AnimationClip goOutCarAnimation;

    [SerializeField] private string movingInCarSound;
    [SerializeField] private string inCarSound;
    [SerializeField] private string leaveCarSound;

    private bool isMoving;

    public bool IsInCar
    {
        get
        {
            return isInCar;
        }
    }
    private bool isInCar;
    /// <summary>
    /// Id of the sound started on arrival, stopped when the pump starts to leave.
    /// </summary>
    private int pumpingSoundID;

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }

    protected override void DoTouchInteract()
    {
        if (redCar.IsOutside && !redCar.IsMoving && !isMoving)
        {
            // Keeps a single finish call pending so isInCar flips once per move.
            CancelInvoke("OnAnimationFinish");

            if (!isInCar)
            {
                gasPumpAnimation.Play(goInCarAnimation.name);
                RolePlaySoundHelper.PlaySound(movingInCarSound);

                Invoke("OnAnimationFinish", goInCarAnimation.length);
            }
            else
            {
                gasPumpAnimation.Play(goOutCarAnimation.name);
                // The pumping sound stops as the exit starts, not when it ends.
                RolePlaySoundHelper.StopSound(pumpingSoundID);
                RolePlaySoundHelper.PlaySound(leaveCarSound);

                Invoke("OnAnimationFinish", goOutCarAnimation.length);
            }

            isMoving = true;
        }
    }

    private void OnAnimationFinish()
    {
        isMoving = false;

        // Example: with isInCar false, a touch plays the go-in clip; after its length isInCar
        // becomes true and the pumping sound starts.
        if (!isInCar)
        {
            isInCar = true;

            pumpingSoundID = RolePlaySoundHelper.PlaySound(inCarSound);
        }
        else
        {
            isInCar = false;
        }
    }
}
