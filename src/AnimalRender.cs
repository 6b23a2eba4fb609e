/*
 * Sets this object's tag to City2Tag.IgnoreChangeColor in Awake.
 */
using UnityEngine;

public class AnimalRender : MonoBehaviour
{
    void Awake()
    {
        tag = City2Tag.IgnoreChangeColor;
    }    
}
