/*
 * Tags an object with the element type that the combination panel matches when choosing which
 * element icon to show.
 */
using UnityEngine;

public class EncyclopediaElement : MonoBehaviour
{
    public ElementType elementType;
}
