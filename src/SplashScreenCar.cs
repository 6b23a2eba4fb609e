/*
 * Shuttles car transforms back and forth along two paths. Start splits the cars into two queues,
 * and one coroutine per queue dequeues a car, places it at its route's start and tweens it along
 * the waypoints. After the trip's duration, a finish coroutine enqueues the car on the other
 * queue, so each car keeps alternating direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SplashScreenCar : MonoBehaviour
{
    public Transform[] cars;

    public DOTweenPath[] forwardPaths;

    public DOTweenPath[] backwardPaths;

    Queue<Transform> forwordList;
    Queue<Transform> backwardList;

    [SerializeField]
    bool shuffleCars = true;

    /// <summary>
    /// Stops each car's tweens so they no longer drive the transforms once this object is gone.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].DOKill();
        }
    }

    void Start()
    {
        forwordList = new Queue<Transform>();
        backwardList = new Queue<Transform>();
        if (shuffleCars)
            City2Utils.RandomArray(cars);
        for (int i = 0; i < cars.Length; i++)
        {
            // Even indices start forward and odd ones backward, so five cars give three forward
            // and two backward.
            if (i % 2 == 0) forwordList.Enqueue(cars[i]);
            else backwardList.Enqueue(cars[i]);
        }

        StartCoroutine(CheckForwardList());
        StartCoroutine(CheckBackwardList());
    }

    IEnumerator CheckBackwardList()
    {
        // Only the first backward path is used, with its waypoints reversed so cars drive it from
        // its last point to its first.
        DOTweenPath path = backwardPaths[0];
        Vector3[] wpsBackward = path.wps.ToArray();
        System.Array.Reverse(wpsBackward);
        yield return new WaitForSeconds(1);
        while (true)
        {
            while (backwardList.Count < 1) yield return null;

            if (backwardList.Count > 0)
            {
                Transform car = backwardList.Dequeue();
                // A destroyed car leaves the cycle, and the queue is checked again without
                // waiting.
                if (car == null) continue;
                car.position = wpsBackward[0];
                car.DOPath(wpsBackward, path.duration, path.pathType, path.pathMode, path.pathResolution).SetLookAt(0.01f).SetEase(path.easeType);
                StartCoroutine(BackwardCarFinish(car, path.duration));
                // Integer Random.Range excludes the upper bound, so launches are spaced 3 to 6
                // whole seconds apart.
                yield return new WaitForSeconds(Random.Range(3, 7));
            }
        }
    }

    IEnumerator CheckForwardList()
    {
        DOTweenPath path = forwardPaths[0];
        Vector3[] wpsForward = path.wps.ToArray();
        while (true)
        {
            while (forwordList.Count < 1) yield return null;

            if (forwordList.Count > 0)
            {
                Transform car = forwordList.Dequeue();
                if (car == null) continue;
                car.position = wpsForward[0];
                car.DOPath(wpsForward, path.duration, path.pathType, path.pathMode, path.pathResolution).SetLookAt(0.01f).SetEase(path.easeType);
                StartCoroutine(ForwardCarFinish(car, path.duration));
                yield return new WaitForSeconds(Random.Range(3, 7));
            }
        }
    }

    /// <summary>
    /// Runs once the tween's duration has passed and sends the car to the backward queue for its
    /// return trip.
    /// </summary>
    IEnumerator ForwardCarFinish(Transform car, float delay)
    {
        yield return new WaitForSeconds(delay);
        backwardList.Enqueue(car);
    }

    IEnumerator BackwardCarFinish(Transform car, float delay)
    {
        yield return new WaitForSeconds(delay);
        forwordList.Enqueue(car);
    }
}
