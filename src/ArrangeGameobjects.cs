/*
 * Holds two inspector-set values, a line length and an offset, and exposes both through read-only
 * properties.
 */
using UnityEngine;

public class ArrangeGameobjects : MonoBehaviour
{
    [SerializeField]
    private int lineLength = 20;
    [SerializeField]
    private float offset = 1f;

    public int LineLength { get { return lineLength; } }
    public float Offset { get { return offset; } }
}
