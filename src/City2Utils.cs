using UnityEngine;
using System;
using System.Collections;

public class City2Utils
{
    public static int DefaultFingerID = -9;
	public static IEnumerator DelayRun(Action action)
    {
        // Waits a single frame before running the action.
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
    /// Shuffles in place: each slot swaps with a random slot at or after it, so every element lands
    /// once and an empty array is left unchanged.
    /// </summary>
    public static void RandomArray<T>(T[] ar)
    {
        for (var i = 0; i < ar.Length; i++)
        {
            var t = ar[i];
            var r = UnityEngine.Random.Range(i, ar.Length);
            ar[i] = ar[r];
            ar[r] = t;
        }
    }
}
