/*
 * Destroys its GameObject lifeTime seconds after Start; a positive delayTime hides the object at
 * once and reactivates it after that delay, and setting DelayTime restarts that delay.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour
{
    [SerializeField]
    private float delayTime = 0.0f;//when set to above 0.0f, invoke active Gameobject with delay.

    [SerializeField]
    private float lifeTime = 5.0f;

    void Awake()
    {
        SetDelayInvoke();
    }

    void Start()
    {
        Invoke("DoDestroy", lifeTime);
    }

    public float DelayTime
    {
        set
        {
            delayTime = value;
            SetDelayInvoke();
        }
    }

    private void SetDelayInvoke()
    {
        // Cancelling first means at most one reactivation is pending after DelayTime is set again.
        CancelInvoke("DoActive");
        if (delayTime > 0.0f)
        {
            Invoke("DoActive", delayTime);
            gameObject.SetActive(false);
        }
    }

    private void DoDestroy()
    {
        Destroy(gameObject);
    }

    private void DoActive()
    {
        gameObject.SetActive(true);
    }
}
