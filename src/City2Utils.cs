/*
 * Static coroutine, finger and array helpers shared by the touch components.
 */
using UnityEngine;
using System;
using System.Collections;

public class City2Utils
{
    /// <summary>
    /// Finger ID meaning that no finger is tracked; touch components compare against it.
    /// </summary>
    public static int DefaultFingerID = -9;
	public static IEnumerator DelayRun(Action action)
    {
        yield return null;
        action();
	}
	
	public static IEnumerator DelayRun(Action action, float delayTime)
	{
        yield return new WaitForSeconds(delayTime);
        action();
    }

	public static void StopIEnumerator(IEnumerator iEnumerator, MonoBehaviour iEnumeratorOwner)
    {
		if(iEnumerator != null && iEnumeratorOwner != null)
        {
            iEnumeratorOwner.StopCoroutine(iEnumerator);
			iEnumerator = null;
        }
    }

    /// <summary>
    /// Shuffles in place: each slot swaps with a random slot from itself to the end, since the int
    /// overload of Range excludes its upper bound.
    /// </summary>
    public static void RandomArray<T>(T[] items)
    {
        for (var i = 0; i < items.Length; i++)
        {
            var current = items[i];
            var randomIndex = UnityEngine.Random.Range(i, items.Length);
            items[i] = items[randomIndex];
            items[randomIndex] = current;
        }
    }
}
