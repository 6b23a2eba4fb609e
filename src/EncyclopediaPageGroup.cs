/*
 * Empty marker whose object is the root the manager searches for encyclopedia buildings and
 * animals.
 */
using UnityEngine;

public class EncyclopediaPageGroup : MonoBehaviour
{
}
