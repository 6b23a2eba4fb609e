/*
 * On Start, sets renderQueue on the material of the first Renderer found in this object or its
 * children, if there is one.
 */
using UnityEngine;

public class ChangeRenderQueue : MonoBehaviour
{
    [SerializeField]
    private int renderQueue = 0;

    void Start()
    {
        Renderer childRenderer = GetComponentInChildren<Renderer>();
        Material material = childRenderer != null ? childRenderer.material : null;
        if (material != null)
        {
            material.renderQueue = renderQueue;
        }
    }
    
}
