/*
 * An attach point with an inspector-set AnimalAttachPointType that can also destroy whatever it
 * holds.
 */
using UnityEngine;

public class AnimalAttachPoint : AttachPoint
{
    [SerializeField]
    private AnimalAttachPointType type;

    public AnimalAttachPointType Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>将自己内绑定的item删除</summary>
    public void DestroyAttachItem()
    {
        if (HasItem())
        {
            MonoBehaviour item = attachedObject as MonoBehaviour;
            if (item != null && item.gameObject != null)
            {
                GameObject.Destroy(item.gameObject);

                // Clearing the field makes HasItem report empty right away, although Unity only
                // destroys the object at the end of the frame.
                attachedObject = null;
            }
        }
    }
}
