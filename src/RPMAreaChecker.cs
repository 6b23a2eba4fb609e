/*
 * Finds which marked areas lie under a point by casting one ray straight down, up to 100 units,
 * against the area-checker mask, then folds every hit's area type into three outputs. An
 * InHouseBlock hit anywhere on the ray cancels a House hit, and a WaterBlock hit cancels any water
 * height. RPMAreaChecker components move their object to the "AreaChecker" layer on Awake.
 */
using UnityEngine;

public class AreaCheckerRaycaster
{
    public static void CheckArea(Vector3 position,out float? waterSurfaceHight,out bool inHouse,out bool isGrey)
    {
        inHouse = false;
        isGrey = false;
        waterSurfaceHight = null;
        int mask = City2Layer.AreaChecker;

        // RaycastAll does not return hits sorted by distance, so the Water hit used below is the
        // first one in the array, not necessarily the nearest.
        RaycastHit[] hits = Physics.RaycastAll(new Ray(position, Vector3.down), 100, mask);

        bool waterBlock = false;
        bool inHouseBlock = false;

        foreach (RaycastHit hit in hits)
        {
            RPMAreaChecker areaChecker = hit.collider.GetComponent<RPMAreaChecker>();

            if (areaChecker != null)
            {
                if (!inHouseBlock && areaChecker.Type == AreaType.InHouseBlock)
                {
                    inHouseBlock = true;
                }

                if (!inHouse && areaChecker.Type == AreaType.House)
                {
                    inHouse = true;
                }

                if (!isGrey && areaChecker.Type == AreaType.Grey)
                {
                    isGrey = true;
                }
				
				if (!waterBlock && areaChecker.Type == AreaType.WaterBlock)
                {
                    waterBlock = true;
                }

                // Only the first Water hit sets the height; later Water hits in the array are
                // ignored.
                if (waterSurfaceHight == null && areaChecker.Type == AreaType.Water)
                {
                    waterSurfaceHight = hit.point.y;
                }
            }
        }

        // Example: hits of House and InHouseBlock give false; a House hit alone gives true.
        inHouse = inHouse && !inHouseBlock;
		
		if(waterBlock)
		{
			waterSurfaceHight = null;
		}
    }

    /// <summary>
    /// Runs the full check and keeps only the house flag.
    /// </summary>
    public static bool CheckInHouse(Vector3 position)
    {
        bool inHouse, isGrey;
        float? waterSurfaceHight;
        CheckArea(position, out waterSurfaceHight, out inHouse, out isGrey);

        return inHouse;
    }
}

public class RPMAreaChecker : MonoBehaviour
{
    [SerializeField]
    private AreaType type;

    public AreaType Type
    {
        get { return type; }
        set { type = value; }
    }

    private void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("AreaChecker");
    }
}
