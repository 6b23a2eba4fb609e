/*
 * Holds an inspector-assigned array of building types and exposes it through a read-only property.
 */
using UnityEngine;

public class BuildVoidHelper : MonoBehaviour
{
    [SerializeField]
    private BuildingType[] voidBuildings;

    public BuildingType[] VoidBuildings
    {
        get
        {
            return voidBuildings;
        }
    }
}
