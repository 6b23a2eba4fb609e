/*
 * Makes the base generator's room item count and limit public. GenerateItem returns null once the
 * count has reached prefabLimit, and SubtractFromTotalItemsInRoom lowers the count one step per
 * unit, doing nothing for zero or negative values.
 */
using UnityEngine;

public class AirportItemGenerator : RPMItemGenerator
{
    public RPMItem GenerateItem()
    {
        if(GetCurrentItemCount() < prefabLimit)
        {
            return DoGenerate();
        }

        return null;
    }

    public void SubtractFromTotalItemsInRoom(int value)
    {
        for (int i = 0; i < value; i++)
        {
            SubtractOneFromCurrentCount();
        }
    }

    public bool CheckIfRoomItemLimitedReached()
    {
        return CheckIfPrefabLimitReached();
    }

    public int GetTotalItemsInRoom()
    {
        return GetCurrentItemCount();
    }
}
