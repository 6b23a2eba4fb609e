/*
 * Tags its object with a read-only movie type set in the inspector.
 */
using UnityEngine;

public class Cinema3DMovie : MonoBehaviour
{
    [SerializeField]
    MovieType type;
    public MovieType Type{
        get{
            return type;
        }
    }
}
