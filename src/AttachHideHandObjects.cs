/*
 * While something is attached to the chosen attach point, the City2Animal found under that point's
 * attach parent has its hand items hidden and its hand attach points disabled. Detaching shows and
 * re-enables them. The found animal is remembered, so the detach undoes exactly the animal that
 * the attach changed.
 */
using UnityEngine;

public class AttachHideHandObjects : MonoBehaviour
{
    [SerializeField]
    private AttachPoint attachPoint;

    private City2Animal animal;

    private void Start()
    {
        attachPoint = attachPoint != null ? attachPoint : GetComponent<AttachPoint>();
        if (attachPoint != null)
        {
            attachPoint.OnAttach += OnAttach;
            attachPoint.OnDettach += OnDettach;
        }
    }

    private void OnDestroy()
    {
        if (attachPoint != null)
        {
            attachPoint.OnAttach -= OnAttach;
            attachPoint.OnDettach -= OnDettach;
        }
    }

    private void OnAttach()
    {
        animal = attachPoint.AttachParent.GetComponentInChildren<City2Animal>();
        if (animal != null)
        {
            animal.HideItemsInHand();
            animal.ToggleEnableHandAttachPoints(false);
        }
    }

    private void OnDettach()
    {
        if (animal != null)
        {
            animal.ShowItemsInHand();
            animal.ToggleEnableHandAttachPoints(true);
            animal = null;
        }
    }
}
