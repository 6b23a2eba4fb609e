/*
 * Tweens a door between the pose it starts in (closed) and the local pose of a reference transform
 * (open). Position, rotation and scale move together with DOTween over one duration. Open and
 * Close rely on Start having captured both poses first.
 */
using DG.Tweening;
using UnityEngine;

public class DoorTransform : MonoBehaviour
{
    [SerializeField]
    Transform openReference;
    [SerializeField]
    float moveDuration = 1;
    [SerializeField]
    DG.Tweening.Ease openEase = Ease.InOutQuad;
    [SerializeField]
    DG.Tweening.Ease closeEase = Ease.InOutQuad;
    
    /// <summary>
    /// The reference's local values are used directly as the door's own local targets, so they
    /// match only when both share the same parent.
    /// </summary>
    Vector3 openPositiom;
    Vector3 closePosition;
    Vector3 openEularAngle;
    Vector3 closeEularAngle;
    Vector3 openScale;
    Vector3 closeScale;
    
    void  Start()
    {
        openPositiom = openReference.localPosition;
        closePosition = transform.localPosition;
        
        openEularAngle = openReference.localEulerAngles;
        closeEularAngle = transform.localEulerAngles;
        
        openScale = openReference.localScale;
        closeScale = transform.localScale;
    }
    
    void  OnDestroy()
    {
        // Stops any running tweens so none keeps driving a destroyed transform.
        transform.DOKill ();
    }
    
    public void  Open()
    {
        // Killing the running tweens first lets a reversal in mid-move start from the current pose
        // instead of fighting the old tween.
        transform.DOKill ();
        transform.DOLocalMove (openPositiom, moveDuration).SetEase (openEase);
        transform.DOLocalRotate (openEularAngle, moveDuration).SetEase (openEase);
        transform.DOScale (openScale, moveDuration).SetEase (openEase);
    }
    
    public void  Close()
    {
        transform.DOKill ();
        transform.DOLocalMove (closePosition, moveDuration).SetEase (closeEase);
        transform.DOLocalRotate (closeEularAngle, moveDuration).SetEase (closeEase);
        transform.DOScale (closeScale, moveDuration).SetEase (closeEase);
    }
    
}
