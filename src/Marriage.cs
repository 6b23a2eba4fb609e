/*
 * Plays the marriage sound when an attach leaves every stand point filled, and stops that sound on
 * any detach.
 */
using UnityEngine;

public class Marriage : MonoBehaviour
{
    [SerializeField]
    AttachPoint[] standPoints;

    /// <summary>
    /// Holds the id of the most recently started marriage sound, which each detach stops.
    /// </summary>
    int soundId;
    void Start()
    {
        foreach (var point in standPoints)
        {
            point.OnAttach += OnAttach;
            point.OnDettach += OnDettach;
        }
    }

    void OnAttach()
    {
        bool marriage = true;
        foreach (var point in standPoints) {
            if (!point.HasItem()) {
                marriage = false;
                break;
            }
        }

        if (marriage) {
            soundId = RolePlaySoundHelper.PlaySound("Marriage");
        }
    }

    void OnDettach()
    {
        RolePlaySoundHelper.StopSound(soundId);
    }
}
