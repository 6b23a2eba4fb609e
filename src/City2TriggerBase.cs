using UnityEngine;

/// <summary>
/// Base of the trigger zones that steer characters (vehicle queue, bus boarding, zebra crossing).
/// </summary>
public abstract class City2TriggerBase : MonoBehaviour
{
}
