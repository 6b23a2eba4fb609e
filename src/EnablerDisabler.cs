/*
 * Each call to ToggleEnable flips the active state of the assigned game object.
 */
using UnityEngine;
using EasyEditor;

public class EnablerDisabler : MonoBehaviour
{
    public GameObject go;
    
    [Inspector]
    private void ToggleEnable()
    {
        go.SetActive(!go.activeSelf);
    }
}
