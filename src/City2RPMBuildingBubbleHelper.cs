/*
 * Shows a billboard bubble over a role-play building and gates entry into its scene. Initialize
 * must run first, because Start and Stop do nothing before it, and it also hides the bubble.
 * Starting picks one random bubble item, scales the billboard up and records the building in
 * BuildLevel.BubbleRPMBuilding. After 0.1 seconds it allows entering the scene. Stopping forbids
 * entry, hides the billboard and stops the pending wait.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class City2RPMBuildingBubbleHelper : MonoBehaviour
{
    public CameraFacingBillboard cameraFacingBillboard;

    [SerializeField]
    private GameObject[] bubbleItems;

    private RolePlayBuilding rpmBuilding;
    /// <summary>
    /// Starts true so that the Stop call inside Initialize actually runs and hides the bubble.
    /// </summary>
    private bool bActiveBubble = true;
    private bool bInitialize;
    private IEnumerator checkOpenTimeIEnumerator;

    private void OnDestroy()
    {
        cameraFacingBillboard.transform.DOKill();

        //如果正在被打开引用 则设置为null
        if (BuildLevel.BubbleRPMBuilding == rpmBuilding)
        {
            BuildLevel.BubbleRPMBuilding = null;
        }
    }

    private void OnDisable()
    {
        cameraFacingBillboard.transform.DOKill();
    }

    public void Initialize(RolePlayBuilding building)
    {
        bInitialize = true;
        rpmBuilding = building;
        cameraFacingBillboard.m_Camera = Camera.main;
        StopRPMBuildingBubble();
    }

    /// <summary>
    /// 打开公告栏
    /// </summary>
    public void StartRPMBuildingBubble()
    {
        if (bInitialize)
        {
            // Recorded even when the bubble is already showing.
            BuildLevel.BubbleRPMBuilding = rpmBuilding;

            if (!bActiveBubble)
            {
                bActiveBubble = true;

                // Integer Random.Range excludes the upper bound, so index is always a valid slot;
                // with an empty array no item is shown.
                int index = UnityEngine.Random.Range(0, bubbleItems.Length);
                for (int i = 0; i < bubbleItems.Length; ++i)
                {
                    bubbleItems[i].SetActive(i == index);
                }

                cameraFacingBillboard.transform.localScale = Vector3.zero;
                cameraFacingBillboard.gameObject.SetActive(true);
                cameraFacingBillboard.transform.DOScale(Vector3.one, 0.5f);

                checkOpenTimeIEnumerator = OpenRPMDoorIEnumerator();
                if (checkOpenTimeIEnumerator != null)
                {
                    StartCoroutine(checkOpenTimeIEnumerator);
                }
            }
        }
    }

    /// <summary>
    /// 关闭公告栏
    /// </summary>
    public void StopRPMBuildingBubble()
    {
        if (bInitialize && bActiveBubble)
        {
            bActiveBubble = false;

            rpmBuilding.bAllowedEnterRolePlayScene = false;
            cameraFacingBillboard.transform.DOScale(Vector3.zero, 0.5f);
            cameraFacingBillboard.gameObject.SetActive(false);

            if (checkOpenTimeIEnumerator != null)
            {
                City2Utils.StopIEnumerator(checkOpenTimeIEnumerator, this);
            }
        }
    }

    /// <summary>
    /// 延迟一会儿时间打开车库，因为手点击的i会包含(OnMouseUpAsButton)
    /// </summary>
    /// <returns></returns>
    IEnumerator OpenRPMDoorIEnumerator()
    {
        yield return new WaitForSeconds(0.1f);

        rpmBuilding.bAllowedEnterRolePlayScene = true;
    }
}
