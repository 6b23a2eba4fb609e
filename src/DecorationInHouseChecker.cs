/*
 * Once at start, casts a ray 100 units straight down on the AreaChecker layer. It then gives every
 * child renderer the in-house material if any hit has a House area checker, and the normal tile
 * material otherwise.
 */
using UnityEngine;

public class DecorationInHouseChecker : MonoBehaviour
{
    private void Start()
    {
        CheckInHouse();
    }

    private void CheckInHouse()
    {
        var hits = Physics.RaycastAll(new Ray(transform.position, Vector3.down), 100, City2Layer.AreaChecker);
        bool inHouse = false;
        foreach (var hit in hits)
        {
            var checker = hit.collider.GetComponent<RPMAreaChecker>();
            // One House hit decides the result, whatever the other hits are.
            if (checker != null && checker.Type == AreaType.House)
            {
                inHouse = true;
                break;
            }
        }

        if (inHouse)
        {
            SetMaterial(City2MaterialManager.InHouseModel);
        }
        else
        {
            SetMaterial(City2MaterialManager.NormalTile);
        }
    }

    private void SetMaterial(Material material)
    {
        var renders = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renders)
        {
            renderer.material = material;
        }
    }
}
