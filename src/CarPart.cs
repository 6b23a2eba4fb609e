/*
 * Exposes the car part type set in the inspector.
 */
using UnityEngine;

public class CarPart : MonoBehaviour
{
    [SerializeField] private CarPartType carPartType;

    public CarPartType GetCarPartType
    {
        get
        {
            return carPartType;
        }
    }
}
