/*
 * Raises AnimalEnteredDisableCollider whenever a collider that carries a City2Animal enters this
 * trigger; other colliders are ignored, and nothing is raised without a subscriber.
 */
using UnityEngine;

public class AirportEscalatorDisableCollider : MonoBehaviour
{
    public System.Action AnimalEnteredDisableCollider;

    private void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<City2Animal>() != null)
        {
            if (AnimalEnteredDisableCollider != null)
            {
                AnimalEnteredDisableCollider();
            }
        }
    }
}
