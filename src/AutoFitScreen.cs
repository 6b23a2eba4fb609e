/*
 * Moves its object to a chosen viewport position of a camera. It fits on Awake when fitOnAwake is
 * set, and again whenever SetPosition is called. ExecuteInEditMode makes this run in the editor as
 * well. A coordinate outside [0, 1] leaves the object's own world coordinate on that axis
 * unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoFitScreen : MonoBehaviour
{
    [SerializeField]
    [Tooltip("view position in overrideCamera, won't change value if not in range[0, 1]")]
    private Vector2 positionInView = new Vector2(0, 0);

    [Tooltip("camera to check view position, use MainCamera if don't set")]
    [SerializeField]
    private Camera overrideCamera = null;

    [SerializeField]
    private bool fitOnAwake = true;

    public Vector2 PositionInView { get { return positionInView; } }

    void Awake()
    {
        if (fitOnAwake)
        {
            FitScreen();
        }
    }

    public void SetPosition(Vector2 positionInView)
    {
        this.positionInView = positionInView;
        FitScreen();
    }

    void FitScreen()
    {
        Camera camera = GetCamera();

        if (camera != null)
        {
            // The viewport z is the object's current distance from the camera, so the converted
            // point keeps that depth and only x and y move.
            Vector3 viewPosition = new Vector3(positionInView.x, positionInView.y, camera.WorldToViewportPoint(transform.position).z);
            Vector3 worldPosition = camera.ViewportToWorldPoint(viewPosition);
            if (positionInView.x < 0 || positionInView.x > 1)
            {
                worldPosition.x = transform.position.x;
            }
            
            if (positionInView.y < 0 || positionInView.y > 1)
            {
                worldPosition.y = transform.position.y;
            }
    
            transform.position = worldPosition;
        }
        else
        {

        }
    }

    Camera GetCamera()
    {
        // Without an override, this looks up the object tagged MainCamera on every call.
        return overrideCamera != null ? overrideCamera : GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
}
