/*
 * Base attach point that items snap onto. TryAttach either stores the item and tweens it into
 * place or, in switchMode, first drops any current item so a new one always fits. When the tween
 * ends, AttachItemFinish tells the item and raises OnAttach. TryLeave and TryDropItem both empty
 * the point, restore colliders and raise OnDettach, but only TryDropItem unparents the item, turns
 * its physics on and restores its original scale. An item set in the inspector sits in
 * attachedItem until HasItem moves it into attachedObject.
 */
using UnityEngine;
using DG.Tweening;

public class AttachPoint : MonoBehaviour, IAttachPoint
{
    public System.Action OnAttach;
    public System.Action OnDettach;

    /// <summary>挂载点类型</summary>
    [SerializeField]
    private AttachPointType attachPointType;

    /// <summary>附加挂载点类型</summary>
    [SerializeField]
    private AttachPointType[] extroPointTypes;

    /// <summary>
    /// 挂载后父节点
    /// <para>挂载点不一定是挂在自身下面的, 需要指定一个挂载点进行挂载</para>
    /// </summary>
    [SerializeField]
    private Transform attachParent;

    [SerializeField]
    private bool switchMode = false;

    [SerializeField]
    private RPMItem attachedItem;

    /// <summary> 已挂载的物件 </summary>
    protected IAttachable attachedObject;

    /// <summary>本点位上 物体不具有碰撞体，防止离开动作丢失</summary>
    [SerializeField]
    private bool disableCollider = true;

    private Tweener moveTweener;
    private Tweener scaleTweener;
    private Tweener rotateTweener;

    /// <summary>
    /// Kills attach tweens still playing, so they don't run on a destroyed transform or call
    /// AttachItemFinish afterwards.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (moveTweener != null && moveTweener.IsPlaying())
        {
            moveTweener.Kill();
        }
        if (scaleTweener != null && scaleTweener.IsPlaying())
        {
            scaleTweener.Kill();
        }
        if (rotateTweener != null && rotateTweener.IsPlaying())
        {
            rotateTweener.Kill();
        }
    }

    #region IAttachPoint成员

    void IAttachPoint.AboveAttachPoint(Vector3 position)
    {
    }

    #endregion

    /// <summary>
    /// <para>该点代表的挂载类型</para>
    /// <para>该点判断是否挂上对象使用</para>
    /// </summary>
    public AttachPointType AttachPointType
    {
        get { return attachPointType; }
    }

    /// <summary>
    /// 附加挂载点类型
    /// </summary>
    public AttachPointType[] ExtroPointTypes
    {
        get { return extroPointTypes; }
    }

    public virtual Transform AttachParent
    {
        get
        {
            return (attachParent != null) ? attachParent : transform;
        }
    }

    public IAttachable AttachedObject
    {
        get
        {
            return attachedObject;
        }
    }

    #region Item生成后续

    /// <summary>
    /// 对刚生成的item进行后续处理
    /// </summary>
    /// <param name="plane"></param>
    public virtual void TryInitializeAttachedItem(ZenvoRix.DPPlaneController plane)
    {
        // HasItem also promotes a pending attachedItem, so an inspector-set item is initialized
        // here.
        if (HasItem())
        {
            (attachedObject as RPMItem).Initialize(plane);
        }
    }

    #endregion

    #region Attach&Dettach

    /// <summary>
    /// <para>离开该挂载点</para>
    /// <para>如果该对象是否挂载</para>
    /// </summary>
    /// <param name="attachable"></param>
    public virtual bool TryLeave(IAttachable attachable)
    {
        // Does nothing unless the given object is the one attached. The return value reports
        // whether the point is empty, so a mismatch returns true on an empty point and false on a
        // full one.
        if (HasItem() && attachedObject == attachable)
        {
            //离开恢复碰撞体检测
            ToggleEnable(true);

            // After the detach action, any tweens on the item's transform are killed so a late
            // AttachItemFinish can't fire once it has left.
            attachedObject.DoDettachAction(Vector3.zero);
            ((attachable as RPMItem).transform).DOKill(false);

            attachedObject = null;
            if (OnDettach != null)
            {
                OnDettach();
            }
        }

        return attachedObject == null;
    }

    /// <summary>
    /// <para>挂载使用</para>
    /// <para>由上方对象调用, 指定该挂载点挂载指定对象</para>
    /// <para>如果该挂载点已经挂载了某对象, 禁止对该挂载点再进行挂载</para>
    /// </summary>
    /// <param name="attachable"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public virtual bool TryAttach(IAttachable attachable, Vector3 position)
    {
        // Returns false only when switchMode is off and an item is already attached; for example,
        // a second item on a full normal point is refused and left untouched.
        bool success = false;

        if (switchMode)
        {
            // In switchMode the old item is dropped, with its physics on, before the new one
            // attaches.
            TryDropItem();
            AttachItem(attachable);
            success = true;
        }
        else
        {
            if (!HasItem())
            {
                if (disableCollider)
                {
                    ToggleEnable(false);
                }

                //正常挂载逻辑
                AttachItem(attachable);
                //挂载成功
                success = true;
            }
        }
        return success;
    }

    /// <summary>
    /// <para>直接放下挂载的物体</para>
    /// <para>该方法只会将挂载的物体放下, 不会像Leave方法不会对自身存储的item执行其他操作</para>
    /// </summary>
    public void TryDropItem()
    {
        if (HasItem() && attachedObject != null)
        {
            //恢复碰撞体检测
            ToggleEnable(true);
            var rpmItem = (attachedObject as RPMItem);
            attachedObject.ToggleEnable(true);
            rpmItem.transform.parent = null;
            rpmItem.EnablePhysics();
            attachedObject.DoDettachAction(Vector3.zero);

            //回复缩放
            rpmItem.transform.localScale = rpmItem.OriginalScale;
            attachedObject = null;
            
            if (OnDettach != null)
            {
                OnDettach();
            }
        }
    }

    /// <summary>
    /// 通过代码将一个item挂载到该点
    /// <para>主要用于生成相对固定的item</para>
    /// </summary>
    /// <param name="item"></param>
    public virtual void TryAttachImmediatly(RPMItem item, bool sendAttachEvent = true)
    {
        //首先清理item之前所在的挂载点
        item.ResetItemCurrentAttachedPoint(this);

        attachedItem = item;
        ((IAttachable)item).DoAttachAction();

        // Setting parent keeps the world scale, so this local scale is taken relative to the
        // item's previous parent, unless the special-position branch below overwrites it.
        item.transform.localScale = AttachLocalScale();
        item.transform.parent = AttachParent;
        Transform target;
        // A matching special position supplies exact local scale, position and rotation; otherwise
        // the offset comes from the target's world pose compared with the item's.
        if (item.GetSpecialAttachPosition(AttachPointType, out target))
        {
            item.transform.localScale = target.localScale;
            item.transform.localPosition = target.localPosition;
            item.transform.localEulerAngles = target.localEulerAngles;
        }
        else
        {
            item.transform.localPosition = target.position - item.transform.position;
            item.transform.localEulerAngles = target.eulerAngles - item.transform.eulerAngles;
        }

        attachedObject = attachedItem;

        // With sendAttachEvent false, neither the item's DoAttachFinish nor OnAttach runs.
        if (sendAttachEvent)
        {
            AttachItemFinish();
        }
    }

    #endregion

    /// <summary>
    /// 挂载点先判断是否已经有物体，判断是否可挂载
    /// </summary>
    /// <returns></returns>
    public bool HasItem()
    {
        //首先判断attachedItem是否存在
        if(attachedItem != null)
        {
            attachedObject = attachedItem;
            attachedItem = null;
        }

        //判断当前是否挂载items
        return (attachedObject != null);
    }

    /// <summary>
    /// 直接挂载 (挂载动画也写在这里)
    /// </summary>
    /// <param name="attachable"></param>
    protected virtual void AttachItem(IAttachable attachable)
    {
        if (attachable != null)
        {
            // attachedObject is set before the tween starts, so the point counts as full during
            // the 0.3 second move.
            attachedObject = attachable;
            attachable.DoAttachAction();

            MoveAttachableToAttachPoint(attachable);
        }
    }

    /// <summary>
    /// 将可挂载对象挂载到此挂点
    /// </summary>
    /// <param name="attachable"></param>
    protected virtual void MoveAttachableToAttachPoint(IAttachable attachable)
    {
        RPMItem item = attachable as RPMItem;
        if (item != null)
        {
            Transform target;
            Vector3 localPosition;
            Vector3 localEulerAngles;
            Vector3 scale = AttachLocalScale();
            // Makes the same placement choice as TryAttachImmediatly, but tweens the result over
            // 0.3 seconds; only the move tween calls AttachItemFinish, when it ends.
            if (item.GetSpecialAttachPosition(attachPointType, out target))
            {
                scale = target.localScale;
                localPosition = target.localPosition;
                localEulerAngles = target.localEulerAngles;
            }
            else
            {
                localPosition = target.position - item.transform.position;
                localEulerAngles = target.eulerAngles - item.transform.eulerAngles;
            }

            item.transform.parent = AttachParent;
            moveTweener = item.transform.DOLocalMove(localPosition, 0.3f).OnComplete(AttachItemFinish);
            scaleTweener = item.transform.DOScale(scale, 0.3f);
            rotateTweener = item.transform.DOLocalRotate(localEulerAngles, 0.3f);
        }
    }

    #region 挂载后续动作

    /// <summary>
    /// Subclasses override this to change the attach scale; the base keeps the item at unit local
    /// scale.
    /// </summary>
    protected virtual Vector3 AttachLocalScale()
    {
        return Vector3.one;
    }

    /// <summary>
    /// 挂载执行完成后续
    /// </summary>
    protected virtual void AttachItemFinish()
    {
        if (attachedObject != null)
        {
            attachedObject.DoAttachFinish(this.AttachPointType);
            RPMItem item = attachedObject as RPMItem;
            if (item != null && !item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
            }
        }
        if (OnAttach != null)
        {
            OnAttach();
        }
    }

    #endregion

    #region 状态Function

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void ToggleEnable(bool enable)
    {
        // Every Collider on this object is switched, and then the same flag is passed to the
        // attached item and any pending item.
        Collider[] colliders = GetComponents<Collider>();
        if (colliders != null)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = enable;
            }
        }
        else
        {
            GetComponentInChildren<Collider>().enabled = enable;
        }
        if (attachedObject != null)
        {
            attachedObject.ToggleEnable(enable);
        }
        if (attachedItem != null)
        {
            ((IAttachable)attachedItem).ToggleEnable(enable);
        }
    }



    #endregion
}
