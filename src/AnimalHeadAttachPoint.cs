/*
 * Head attach point for an animal. Items whose attach types include Glasses are parented to
 * glassesPosition instead of the usual parent. Finishing the attach of a hat item raises
 * OnHatAttach with its type. After a hat item attaches, a child object on the Obstacle layer gets
 * a box collider matching the hat's, and TryLeave deactivates it before detaching.
 */
using UnityEngine;

public class AnimalHeadAttachPoint : AnimalAttachPoint
{
    public System.Action<RPMItemType> OnHatAttach;

    [SerializeField]
    private Transform glassesPosition;

    private GameObject fakeCollider;

    public override Transform AttachParent
    {
        get
        {
            //那么大一个, 别挡我的眼睛
            return IsGlass() ? glassesPosition : base.AttachParent;
        }
    }

    private bool IsGlass()
    {
        // Checks every attach type of the current item and returns false when nothing is attached.
        bool isGlass = false;

        if(attachedObject == null)
        {
            return isGlass;
        }

        foreach (var attachType in attachedObject.GetAttachPointTypes())
        {
            if(attachType == AttachPointType.Glasses)
            {
                isGlass = true;
                break;
            }
        }

        return isGlass;
    }

    protected override void AttachItemFinish()
    {
        base.AttachItemFinish();
        if (attachedObject is RPMHatItem)
        {
            var item = (RPMHatItem)attachedObject;
            if (item != null && OnHatAttach != null)
            {
                OnHatAttach(item.ItemType);

                //眼镜
                if (IsGlass())
                {
                    ((IAttachable)item).ToggleEnable(false);
                    // Uses base.AttachParent because the overridden AttachParent returns
                    // glassesPosition while a glasses item is attached.
                    item.SetHatPartTo(base.AttachParent.position);
                }
            }

            GenerateFakeCollider();
        }
    }

    protected override Vector3 AttachLocalScale()
    {
        var attachItem = attachedObject as RPMHatItem;
        // Dividing by the head's x scale keeps a LockScaleOnHead hat at its own size; for example,
        // a head scaled 2 gives a local scale of 0.5, while other hats get one.
        return attachItem != null && attachItem.LockScaleOnHead ? Vector3.one / transform.localScale.x : Vector3.one;
    }

    #region Attach&Dettach

    public override bool TryLeave(IAttachable attachable)
    {
        DisableFakeCollider();
        return base.TryLeave(attachable);
    }

    #endregion

    public void ToggleOnGlasses(bool on)
    {
        if (glassesPosition == null)
        {
            return;
        }
        if (on)
        {
            glassesPosition.gameObject.SetActive(true);
        }
        else
        {
            glassesPosition.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 用本体的碰撞盒生成1个假的碰撞盒, 用作判断
    /// </summary>
    private void GenerateFakeCollider()
    {
        BoxCollider collider = (attachedObject as RPMItem).GetComponent<BoxCollider>();

        if (collider != null)
        {
            // The fake object is built once and reused, so later hats only resize its collider.
            if (fakeCollider == null)
            {
                fakeCollider = new GameObject("FakeCollider");
                fakeCollider.layer = LayerMask.NameToLayer("Obstacle");
                fakeCollider.transform.parent = this.transform;
                fakeCollider.transform.localPosition = Vector3.zero;
                fakeCollider.transform.localRotation = Quaternion.identity;
                fakeCollider.AddComponent<BoxCollider>();
            }
            fakeCollider.SetActive(true);
            BoxCollider boxCollider = fakeCollider.GetComponent<BoxCollider>();
            boxCollider.center = collider.center;
            boxCollider.size = collider.size;
        }
    }

    private void DisableFakeCollider()
    {
        if (fakeCollider != null)
        {
            fakeCollider.SetActive(false);
        }
    }
}
