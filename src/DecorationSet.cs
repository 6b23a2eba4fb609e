/*
 * At start, shows one randomly chosen child group and hides the rest. Item generators are reset in
 * each group, and items are generated only in the chosen group.
 */
using UnityEngine;

public class DecorationSet : MonoBehaviour
{
    void Start()
    {
        ShowGroup(GetRandomSet());
    }

    public void ShowGroup(int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject group = transform.GetChild(i).gameObject;

            foreach (RPMItemGenerator generator in group.GetComponentsInChildren<RPMItemGenerator>())
            {
                generator.ResetGenerator();
            }

            if (i == index)
            {
                group.SetActive(true);

                // GetComponentsInChildren skips inactive objects by default, so this second lookup
                // comes after SetActive(true) to find the shown group's generators.
                foreach (RPMItemGenerator generator in group.GetComponentsInChildren<RPMItemGenerator>())
                {
                    generator.DoGenerate(false,false);
                }
            }
            else
            {
                group.SetActive(false);
            }
        }
    }

    int GetRandomSet()
    {
        // Random.Range with ints excludes the maximum, so 3 children give 0 to 2; with no children
        // the result is 0 and ShowGroup's loop does nothing.
        return transform.childCount > 0 ? Random.Range(0,transform.childCount) : 0;
    }
}
