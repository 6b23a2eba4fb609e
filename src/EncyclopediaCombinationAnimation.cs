/*
 * Plays the pop-in sequence for the combination panel: the result model, then each ingredient
 * slot, then the equals or add sign, each scaled from zero with an OutBack ease, one after
 * another. PlayAnimation hides and zeroes the pieces and starts a coroutine. StopAnimation and
 * ClearTween end it and put every piece back to its rest scale, so an interrupted sequence never
 * leaves pieces half-scaled.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EncyclopediaCombinationAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform firstPos;
    [SerializeField]
    private Transform secondOne;
    [SerializeField]
    private Transform secondOneThree;
    [SerializeField]
    private Transform secondTwoTwo;
    [SerializeField]
    private Transform secondTwoThree;
    [SerializeField]
    private Transform equalElement;
    [SerializeField]
    private Transform addElement;

    [SerializeField]
    private Vector3 secondScale = new Vector3(0.5f, 0.5f, 0.5f);
    [SerializeField]
    private float tweenTime = 0.15f;
    [SerializeField]
    private float tweenWaitTime = 0.15f;

    IEnumerator animationIEnumerator;
    CombinationLayOut secondLayout;
    bool isAddIconActive;
    bool skipSecond;

    /// <summary>
    /// True from PlayAnimation until the coroutine finishes or StopAnimation runs.
    /// </summary>
    bool isAnimating = false;

    public void StopAnimation()
    {
        if (!isAnimating) return;

        isAnimating = false;
        ClearTween();
    }

    void OnDestroy()
    {
        firstPos.DOKill();
        addElement.DOKill();
        equalElement.DOKill();
    }

    public void PlayAnimation(CombinationLayOut second, bool addIconEnable)
    {
        isAnimating = true;
        ClearTween();

        secondLayout = second;
        isAddIconActive = addIconEnable;

        firstPos.gameObject.SetActive(false);
        firstPos.localScale = Vector3.zero;

        // The layout's integer value indexes this array, so its order must follow
        // CombinationLayOut's order. The same holds in ClearTween and StartPlayAnimation.
        Transform[] secondParents = { secondOne, secondOneThree, secondTwoTwo, secondTwoThree };
        Transform secondContainer = secondParents[(int)second];

        // A single slot with no add sign holds no ingredient model, so it is left alone and not
        // popped in.
        skipSecond = (secondContainer == secondOne && !addIconEnable);
        if (!skipSecond)
        {
            for (int i = 0; i < secondContainer.childCount; i++)
            {
                secondContainer.GetChild(i).gameObject.SetActive(false);
                secondContainer.GetChild(i).localScale = Vector3.zero;
            }
        }

        // The equals sign is animated only in that same element-only case; otherwise it stays at
        // the scale ClearTween gave it.
        if (second == CombinationLayOut.SecondOne && !addIconEnable)
        {
            equalElement.gameObject.SetActive(false);
            equalElement.localScale = Vector3.zero;
        }

        if (addIconEnable)
        {
            addElement.gameObject.SetActive(false);
            addElement.localScale = Vector3.zero;
        }

        animationIEnumerator = StartPlayAnimation();
        StartCoroutine(animationIEnumerator);
    }

    /// <summary>
    /// Stops the running coroutine and kills tweens on every piece of every layout. Single-slot
    /// children rest at twice secondScale, which is (1,1,1) with the default 0.5, and the others
    /// rest at secondScale.
    /// </summary>
    void ClearTween()
    {
        City2Utils.StopIEnumerator(animationIEnumerator, this);

        Transform[] secondParents = { secondOne, secondOneThree, secondTwoTwo, secondTwoThree };
        for (int i = 0; i < secondParents.Length; i++)
        {
            for (int j = 0; j < secondParents[i].childCount; j++)
            {
                Transform child = secondParents[i].GetChild(j);
                child.DOKill();

                if (i == 0)
                {
                    child.localScale = secondScale * 2;
                }
                else
                {
                    child.localScale = secondScale;
                }
            }
        }
        firstPos.DOKill();
        addElement.DOKill();
        equalElement.DOKill();

        firstPos.localScale = Vector3.one;
        addElement.localScale = Vector3.one;
        equalElement.localScale = Vector3.one;
    }

    IEnumerator StartPlayAnimation()
    {
        firstPos.gameObject.SetActive(true);
        firstPos.DOScale(Vector3.one, tweenTime).SetEase(Ease.OutBack);
        // Each step waits tweenTime + tweenWaitTime, which is 0.3 s with the defaults. A container
        // with n children plus the add sign therefore takes (n + 2) × 0.3 s.
        yield return new WaitForSeconds(tweenTime + tweenWaitTime);

        if (!skipSecond)
        {
            Transform[] secondParents = { secondOne, secondOneThree, secondTwoTwo, secondTwoThree };
            Transform secondContainer = secondParents[(int)secondLayout];

            Vector3 animationScale = secondScale;
            // The single slot pops to double size, to match the rest scale set in ClearTween.
            if (secondContainer == secondOne) animationScale = secondScale * 2;

            for (int i = 0; i < secondContainer.childCount; i++)
            {
                secondContainer.GetChild(i).gameObject.SetActive(true);
                secondContainer.GetChild(i).DOScale(animationScale, tweenTime).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(tweenTime + tweenWaitTime);
            }
        }

        if (secondLayout == CombinationLayOut.SecondOne && !isAddIconActive)
        {
            equalElement.gameObject.SetActive(true);
            equalElement.DOScale(Vector3.one, tweenTime).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(tweenTime + tweenWaitTime);
        }

        if (isAddIconActive)
        {
            addElement.gameObject.SetActive(true);
            addElement.DOScale(Vector3.one, tweenTime).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(tweenTime + tweenWaitTime);
        }

        isAnimating = false;
    }
}
