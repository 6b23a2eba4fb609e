/*
 * Drifts cloud objects along randomly chosen tween paths and then loops them forever. Start
 * rebases every path's waypoints to the path's own position, then launches one coroutine per
 * cloud, with the delayed clouds starting after delayCloudTime. Each run tweens the cloud's first
 * child once, then resets the cloud to the path's x and restarts the same path on a loop. The
 * active tweens are tracked in a shared list so OnDestroy can kill them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SplashScreenCloud : MonoBehaviour 
{
    [SerializeField]
    Transform[] clouds;

    [SerializeField]
    Transform[] delayClouds;

    [SerializeField]
    float delayCloudTime = 2;

    [SerializeField]
    DOTweenPath[] paths;

    List<Tweener> listTweener;

    void OnDestroy()
    {
        if (listTweener == null) return;
        for (int i = 0; i < listTweener.Count; i++)
        {
            listTweener[i].Kill();
        }
    }

    void Start()
    {
        listTweener = new List<Tweener>();
        for (int i = 0; i < paths.Length; i++)
        {
            for (int j = 0; j < paths[i].wps.Count; j++)
            {
                // Waypoints are edited in place, which turns them into offsets for the local-space
                // DOLocalPath used below.
                paths[i].wps[j] -= paths[i].transform.position;
            }
        }

        for (int i = 0; i < clouds.Length; i++)
        {
            StartCoroutine(CloudMove(clouds[i]));
        }

        for (int i = 0; i < delayClouds.Length; i++)
        {
            StartCoroutine(CloudMove(delayClouds[i], delayCloudTime));
        }
    }

    IEnumerator CloudMove(Transform cloud, float delayTime = 0)
    {
        if (delayTime > 0)  yield return new WaitForSeconds(delayTime);
        float cloudY = cloud.position.y, cloudZ = cloud.position.z;
        DOTweenPath path = paths[Random.Range(0, paths.Length)];
        // Integer Random.Range gives -30 to 29, so a 60 second path lasts 30 to 89 seconds.
        float time = path.duration + Random.Range(-30, 30);
        Tweener tweener = cloud.GetChild(0).DOLocalPath(path.wps.ToArray(), time, path.pathType, path.pathMode, path.pathResolution, path.pathColor).SetEase(path.easeType);
        listTweener.Add(tweener);
        // Waits slightly past the tween's length before resetting the cloud.
        yield return new WaitForSeconds(time + 0.3f);
        listTweener.Remove(tweener);
        cloud.position = new Vector3(path.transform.position.x, cloudY, cloudZ);
        cloud.GetChild(0).localPosition = Vector3.zero;
        cloud.GetChild(0).DOKill();
        tweener = cloud.GetChild(0).DOLocalPath(path.wps.ToArray(), time, path.pathType, path.pathMode, path.pathResolution, path.pathColor).SetEase(path.easeType).SetLoops(-1, LoopType.Restart);
        listTweener.Add(tweener);
    }
}
