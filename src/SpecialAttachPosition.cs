/*
 * Serializable pair of an attach point type and a transform, both read-only through their
 * properties.
 */
using UnityEngine;

/// <summary>
/// 用于决定某个挂载点中, item生成时的特殊位置
/// </summary>
[System.Serializable]
public class SpecialAttachPosition
{
    [SerializeField]
    private AttachPointType type;
    [SerializeField]
    private Transform attachPosition;

    public AttachPointType Type
    {
        get
        {
            return type;
        }
    }

    public Transform AttachPosition
    {
        get
        {
            return attachPosition;
        }
    }
}
