/*
 * Drives a red car into or out of the garage on touch. This happens only while the lift is down
 * and still, the car is not moving and the gas pump is not in it. A finish timer flips isOutside,
 * and after driving in it parents the car to the lift's attach point so the lift carries it.
 * Separate timers swap the materials of the car's renderers to the in-house or outside material
 * partway through the drive.
 */
using UnityEngine;

public class RedCar : RPMTouchInteract
{
    [SerializeField] private CarLiftLever carLift;
    [SerializeField] private GasPump gasPump;
    [SerializeField] private Animation car;
    [SerializeField] private AnimationClip driveInAnimation;
    [SerializeField] private AnimationClip driveOutAnimation;

    [SerializeField] private string driveInSound;
    [SerializeField] private string driveOutSound;

    private bool isMoving;
    /// <summary>
    /// Cached once at initialization and used by both material swaps.
    /// </summary>
    private MeshRenderer[] renderers;
    [SerializeField] private float changeInHouseMaterialDelay = 1.0f;
    [SerializeField] private float changeOutsideMaterialDelay = 1.0f;
    private bool isOutside = true;

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }

    public bool IsOutside
    {
        get
        {
            return isOutside;
        }
    }

    /// <summary>
    /// Cancels every pending timer so no finish or material swap runs after destroy.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
    }

    protected override void DoInitialize()
    {
        renderers = GetComponentsInChildren<MeshRenderer>();
    }

    protected override void DoTouchInteract()
    {
        if (carLift.LiftIsDown && !carLift.IsMoving && !isMoving && !gasPump.IsInCar)
        {
            CancelInvoke("OnAnimationFinish");

            // Detaches the car from the lift attach point before either drive; it is reattached
            // only after driving in.
            transform.parent = null;

            if (isOutside)
            {
                car.Play(driveInAnimation.name);
                RolePlaySoundHelper.PlaySound(driveInSound);

                Invoke("OnAnimationFinish", driveInAnimation.length);

                // The material swap runs on its own timer, e.g. with the default it happens 1 s
                // into the drive, whatever the clip's length.
                Invoke("ChangeMaterialToInHouse", changeInHouseMaterialDelay);
            }
            else
            {
                car.Play(driveOutAnimation.name);
                RolePlaySoundHelper.PlaySound(driveOutSound);

                Invoke("OnAnimationFinish", driveOutAnimation.length);

                Invoke("ChangeMaterialToOutside", changeOutsideMaterialDelay);
            }

            isMoving = true;
        }
    }

    private void OnAnimationFinish()
    {
        if (isOutside)
        {
            isOutside = false;

            transform.parent = carLift.CarAttachPoint;
        }
        else
        {
            isOutside = true;
        }

        isMoving = false;
    }

    private void ChangeMaterialToInHouse()
    {
        foreach (var renderer in renderers)
        {
            // Renderers tagged IgnoreChangeColor, such as an RPMScreen, keep their own materials.
            if (renderer.gameObject.tag != City2Tag.IgnoreChangeColor)
            {
                renderer.material = City2MaterialManager.ItemInHouse;
            }  
        }
    }

    private void ChangeMaterialToOutside()
    {
        foreach (var renderer in renderers)
        {
            if (renderer.gameObject.tag != City2Tag.IgnoreChangeColor)
            {
                renderer.material = City2MaterialManager.ItemOutside;
            }
        }
    }
}
