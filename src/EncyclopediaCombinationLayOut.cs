/*
 * Places the combination's parts for a given layout. The equals icon moves to a per-layout x, and
 * the whole group moves to a fixed x when the add sign is shown, or to a per-layout x when it is
 * not. The three arrays are indexed by the layout's integer value, so each needs one entry per
 * layout.
 */
using UnityEngine;

public class EncyclopediaCombinationLayOut : MonoBehaviour
{
    [SerializeField]
    private Transform addIcon;
    [SerializeField]
    private Transform equalIcon;
    [SerializeField]
    private float[] equalIconPosX;
    [SerializeField]
    private float[] addIconPosX;
    [SerializeField]
    private float[] combinationPosX;
    [SerializeField]
    private float combinationPoxXFull = 1.3f;

    public void UpdateLayOut(CombinationLayOut second, bool addIconEnable)
    {
        int secondIndex = (int)second;

        equalIcon.localPosition = new Vector3(equalIconPosX[secondIndex], equalIcon.localPosition.y, equalIcon.localPosition.z);

        if (addIconEnable)
        {
            addIcon.localPosition = new Vector3(addIconPosX[secondIndex], addIcon.localPosition.y, addIcon.localPosition.z);
            // With the add sign shown, the group uses one shared x, and per-layout values apply
            // only to the add icon.
            transform.localPosition = new Vector3(combinationPoxXFull, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(combinationPosX[secondIndex], transform.localPosition.y, transform.localPosition.z);
        }
    }
}
