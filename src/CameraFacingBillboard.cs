/*
 * Each frame while a renderer sees it, turns this object to face the assigned camera, or the main
 * camera if none is set.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public Camera m_Camera;

    void Update()
	{
		if(m_Camera == null)
		{
			m_Camera = Camera.main;
		}

		if(m_Camera == null)
		{
			return;
		}

		transform.LookAt(m_Camera.transform);
    }

	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}
}
