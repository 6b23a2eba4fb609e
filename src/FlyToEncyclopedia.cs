/*
 * Flies a UI building icon along a curved path to flyAim, then shrinks it, punches the target
 * button's light, stops its particles and destroys it. A static counter tracks how many icons are
 * in flight and never drops below zero.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FlyToEncyclopedia : MonoBehaviour
{
    public AnimationCurve flyCurve;
    public Transform flyAim;

    static int flyingCount = 0;

    bool isFlying = false;

    Transform buttonLight;

    void Start()
    {
        StartCoroutine(FlyStep());
    }

    void OnDestroy()
    {
        if (isFlying)
        {
            flyingCount--;
            if (flyingCount < 0) flyingCount = 0;
        }

        isFlying = false;

        transform.DOKill();
        buttonLight.DOKill();
    }

    IEnumerator FlyStep()
    {
        isFlying = true;
        flyingCount++;

        // flyAim is moved under the icon's parent so both local positions are in the same space.
        flyAim.parent = transform.parent;

        City2UI.Instance.ShowPanel(UIPanelType.Main, true, true);

        // The time is one eighth of the local distance, capped at 1.7 and scaled by 0.8. A
        // distance of 8 gives 0.8 s, and a distance of 40 gives 5, which is capped to 1.36 s.
        float distance = Vector3.Distance(transform.localPosition, flyAim.localPosition) / 8;
        float time = Mathf.Min(distance, 1.7f) * 0.8f;

        // The middle point lies one eighth of the way along and 3 units up, which makes the
        // Catmull-Rom path arc upward.
        transform.DOLocalPath(new Vector3[] { transform.localPosition,
                transform.localPosition +
                (flyAim.localPosition - transform.localPosition) / 8 +
                new Vector3(0f, 3f, 0f),
                flyAim.localPosition }, time, PathType.CatmullRom).SetEase(Ease.Linear);

        // The shrink starts 0.1 s before arrival and lasts 0.2 s, so it ends just after the icon
        // reaches the target.
        yield return new WaitForSeconds(time - 0.1f);
        transform.DOScale(0, 0.2f);

        buttonLight = flyAim.parent.FindChild(
            "HomeButtonPanel/Buttons/BM_HomeLabel_01/Button_Light");
        buttonLight.DOKill();
        // Earlier punches are killed and the scale reset so overlapping arrivals don't build up
        // the light's size.
        buttonLight.localScale = Vector3.one;
        buttonLight.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 1f, 0);

        yield return new WaitForSeconds(0.3f);
        transform.GetComponentInChildren<ParticleSystem>().Stop();

        yield return new WaitForSeconds(0.7f);

        // The flag is cleared before Destroy so OnDestroy doesn't lower the counter a second time.
        isFlying = false;
        flyingCount--;

        Destroy(gameObject);
    }
}
