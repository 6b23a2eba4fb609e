/*
 * Tags this object IgnoreChangeColor on Awake.
 */
using UnityEngine;

public class AttachPointParticle : MonoBehaviour
{
    private void Awake()
    {
        tag = City2Tag.IgnoreChangeColor;
    }
}
