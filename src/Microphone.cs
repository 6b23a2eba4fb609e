/*
 * On touch, plays the animal sound when something occupies the stand point, otherwise the normal
 * sound.
 */
using UnityEngine;

public class Microphone : RPMTouchInteract
{
    [SerializeField]
    string normalSound;
    [SerializeField]
    string animalSound;
    [SerializeField]
    AttachPoint standPoint;

    protected override void DoTouchInteract()
    {
        if (standPoint.HasItem())
        {
            RolePlaySoundHelper.PlaySound(animalSound);
        }
        else
        {
            RolePlaySoundHelper.PlaySound(normalSound);
        }
    }
}
