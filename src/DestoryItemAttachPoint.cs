/*
 * Attach point that consumes what it receives. Once the normal attach tween ends, the item shrinks
 * to zero over scaleTime, the destroy sound plays, and the item's GameObject is destroyed. The
 * point is emptied as soon as shrinking starts, so it can take the next item at once. OnAttach
 * fires then, and OnDettach only when the shrink finishes.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 用于删除item的挂载点
/// <para>如垃圾桶</para>
/// </summary>
public class DestoryItemAttachPoint : AttachPoint
{
    private Tweener destroyTweener;
    
    [SerializeField]
    private float scaleTime = 0.3f;

    [SerializeField]
    protected string destroySound = "ThrowTrash";
    
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(destroyTweener != null && destroyTweener.IsPlaying())
        {
            destroyTweener.Kill();
        }
    }

    #region AttachEvent

    protected override void AttachItemFinish()
    {
        MonoBehaviour item = attachedObject as MonoBehaviour;
        if (item != null)
        {
            destroyTweener = item.transform.DOScale(Vector3.zero, scaleTime).OnComplete(() =>
            {
                OnScaleFinish(item);             
            });

            RolePlaySoundHelper.PlaySound(destroySound);
        }

        attachedObject = null;
        if (OnAttach != null)
        {
            OnAttach();
        }
    }

    private void OnScaleFinish(MonoBehaviour item)
    {
        if (OnDettach != null)
        {
            OnDettach();
        }

        if (item != null && item.gameObject != null)
        {
            GameObject.Destroy(item.gameObject);
        }
    }

    #endregion
}
