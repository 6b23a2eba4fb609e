/*
 * Vehicle attach point that replaces the base tween. The item shrinks to nothing in 0.1 seconds,
 * snaps to the parent's origin with zero rotation, and finishes the attach. It then grows back to
 * unit scale in 0.1 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class VehicleAttachPoint : AttachPoint
{
    private Sequence sequence;

    protected override void MoveAttachableToAttachPoint(IAttachable attachable)
    {
        var item = (attachable as MonoBehaviour).transform;
        item.parent = AttachParent;

        // A running sequence is killed first so that two attaches can't overlap.
        TryKillSequence();

        sequence = DOTween.Sequence();
        sequence.Append(item.DOScale(Vector3.zero, 0.1f));
        sequence.Append(item.DOLocalMove(Vector3.zero, 0));
        sequence.Append(item.DOLocalRotate(Vector3.zero, 0));
        sequence.AppendCallback(AttachItemFinish);
        sequence.Append(item.DOScale(Vector3.one, 0.1f));
        sequence.Play();
    }

    private void TryKillSequence()
    {
        if (sequence != null && sequence.IsPlaying())
        {
            sequence.Kill();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TryKillSequence();
    }
}
