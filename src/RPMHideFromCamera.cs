using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a map building next to the one being entered: while enabled, its renderers are hidden so the
/// camera sees into the interior. It starts disabled.
/// </summary>
public class RPMHideFromCamera : MonoBehaviour
{
	private List<Renderer> hiddenRenderers = new List<Renderer>();

	private void Awake()
	{
		enabled = false;
	}

	private void Update()
	{
		if (hiddenRenderers.Count == 0)
		{
			foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
			{
				if (renderer.enabled)
				{
					renderer.enabled = false;
					hiddenRenderers.Add(renderer);
				}
			}
		}
	}

	/// <summary>
	/// Shows again what was hidden and stops hiding.
	/// </summary>
	public void DisableHide()
	{
		for (int i = 0; i < hiddenRenderers.Count; i++)
		{
			if (hiddenRenderers[i] != null)
			{
				hiddenRenderers[i].enabled = true;
			}
		}
		hiddenRenderers.Clear();
		enabled = false;
	}
}
