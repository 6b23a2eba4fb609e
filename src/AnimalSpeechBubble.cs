/*
 * Pops up one icon from bubbleItems on a billboard that faces the camera above an animal.
 * StartSpeechBubble does nothing until TutorialManager.IsAnimalFinished is true. When allowed, it
 * restarts a coroutine that waits 0–4 whole seconds, shows a random icon, holds it for
 * bubbleDisableTimer seconds, shrinks it and then calls StopSpeechBubble. StopSpeechBubble hides
 * the billboard, stops the coroutine and runs the completion callback once. ShowSpecifyBubble cuts
 * any cycle short and shows a chosen icon with no timeout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AnimalSpeechBubble : MonoBehaviour
{
    public CameraFacingBillboard cameraFacingBillboard;
    [HideInInspector] public bool IsAllowedBubble;
    [SerializeField] private GameObject[] bubbleItems;

    /// <summary>
    /// Callback supplied to StartSpeechBubble. StopSpeechBubble invokes and clears it, whether the
    /// cycle ended on its own or was interrupted.
    /// </summary>
    private System.Action StopBubbleDelegate;

    private IEnumerator checkIdleTimeIEnumerator;
    private float bubbleDisableTimer = 15f;

    void OnDestroy()
    {
        cameraFacingBillboard.transform.DOKill(false);
    }

    void Awake()
    {
        // Binds the billboard to the main camera and hides the bubble from the start.
        cameraFacingBillboard.m_Camera = Camera.main;
        StopSpeechBubble();
    }

    public void StartSpeechBubble(float bubbleDisableTimer = 15f, System.Action completeDelegate = null)
    {
        if (!TutorialManager.IsAnimalFinished)
        {
            return;
        }

        this.bubbleDisableTimer = bubbleDisableTimer;
        StopBubbleDelegate = completeDelegate;

        // Stops the previous cycle before replacing the enumerator, so only one cycle runs at a
        // time.
        City2Utils.StopIEnumerator(checkIdleTimeIEnumerator, this);
        checkIdleTimeIEnumerator = CheckIdleTime();
        // On an inactive object the new enumerator is stored but not started.
        if (base.isActiveAndEnabled)
        {
            StartCoroutine(checkIdleTimeIEnumerator);
        }
    }

    public void StopSpeechBubble()
    {
        // This class only ever clears the flag.
        IsAllowedBubble = false;

        City2Utils.StopIEnumerator(checkIdleTimeIEnumerator, this);
        cameraFacingBillboard.gameObject.SetActive(false);
        if (StopBubbleDelegate != null)
        {
            StopBubbleDelegate();
            StopBubbleDelegate = null;
        }
    }

    public void ShowSpecifyBubble(int iconIndex)
    {
        // Stopping first also fires any pending completion callback. An iconIndex outside the
        // array hides every icon.
        StopSpeechBubble();

        cameraFacingBillboard.gameObject.SetActive(true);

        for (int i = 0; i < bubbleItems.Length; i++)
        {
            bubbleItems[i].SetActive(i == iconIndex);
        }

        cameraFacingBillboard.transform.localScale = Vector3.zero;
        cameraFacingBillboard.transform.DOScale(Vector3.one, 0.5f);
    }

    private IEnumerator CheckIdleTime()
    {
        // The integer overload excludes the upper bound, so the delay is 0 to 4 whole seconds.
        yield return new WaitForSeconds(Random.Range(0, 5));

        cameraFacingBillboard.gameObject.SetActive(true);
        int randomIndex = Random.Range(0, bubbleItems.Length);
        for (int i = 0; i < bubbleItems.Length; i++)
        {
            bubbleItems[i].SetActive(i == randomIndex);
        }

        cameraFacingBillboard.transform.localScale = Vector3.zero;
        cameraFacingBillboard.transform.DOScale(Vector3.one, 0.5f);

        yield return new WaitForSeconds(bubbleDisableTimer);

        cameraFacingBillboard.transform.DOScale(Vector3.zero, 0.3f);

        // Waits past the 0.3 second shrink before the object is deactivated.
        yield return new WaitForSeconds(1f);

        StopSpeechBubble();
    }
}
