/*
 * Holds an inspector-set array of parent transforms and a layer name, exposed through read-only
 * properties.
 */
using UnityEngine;

public class ColliderGenerator : MonoBehaviour
{
    [SerializeField]
    private Transform[] parentTransforms;
    [SerializeField]
    private string layerToSet;

    public Transform[] ParentTransforms { get { return parentTransforms; } }
    public string LayerToSet { get { return layerToSet; } }
}
