/*
 * Instantiates the speech bubble prefab under this transform. It places the bubble at the local
 * origin, resets its world rotation and returns it.
 */
using UnityEngine;
using DG.Tweening;

public class AnimalSpeechBubbleSpwaner : MonoBehaviour
{
    [SerializeField] private AnimalSpeechBubble speechBubblePrefab;

    public AnimalSpeechBubble SpwanSpeechBubble()
    {
        AnimalSpeechBubble bubble = Instantiate(speechBubblePrefab);
        bubble.transform.parent = transform;
        bubble.transform.localPosition = Vector3.zero;
        bubble.transform.rotation = Quaternion.identity;
        return bubble;
    }
}
