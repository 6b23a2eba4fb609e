/*
 * Shows and hides an attachable sleep mask by tweening its scale between zero and one over 0.3
 * seconds with DOTween. InitializeSleepMaskHelper must run first, and only its first call stores
 * the animal and hides the mask; before that, toggling does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class AnimalSleepMaskHelper : MonoBehaviour
{
    [SerializeField] private Transform sleepMaskTransform;
    private City2Animal animal;
    private bool hasInitilize = false;

    /// <summary>
    /// Disabling kills any running tween and snaps the mask to zero scale, so it is hidden when the
    /// object is re-enabled.
    /// </summary>
    void OnDisable()
    {
        if (sleepMaskTransform != null)
        {
            sleepMaskTransform.localScale = Vector3.zero;
            sleepMaskTransform.DOKill();
        }
    }

    public void InitializeSleepMaskHelper(City2Animal animal)
    {
        if (!hasInitilize)
        {
            this.animal = animal;
            hasInitilize = true;

            sleepMaskTransform.localScale = Vector3.zero;
        }
    }

    public void ToggleAttachableSleepMask(bool on)
    {
        if (hasInitilize)
        {
            if (on)
            {
                // Killing the running tween first stops a half-finished opposite scale from
                // competing with the new one.
                sleepMaskTransform.DOKill();
                sleepMaskTransform.DOScale(Vector3.one, 0.3f);
            }
            else
            {
                sleepMaskTransform.DOKill();
                sleepMaskTransform.DOScale(Vector3.zero, 0.3f);
            }
        }
    }
}
