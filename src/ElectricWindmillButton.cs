/*
 * Lights every bulb slot only while this button is on and the broken cable is fixed. The check
 * runs after each of its own toggles and after each cable toggle event. The button listens to the
 * cable's OnToggle, and the cable in turn listens to this button.
 */
using UnityEngine;

public class ElectricWindmillButton : RPMToggleAnimation
{
    [SerializeField] private LightbulbSlot[] LightbulbSlots;
    [SerializeField] private BrokenCable brokenCable;

    /// <summary>
    /// Mirrors the last value the cable sent, and stays false until the first event.
    /// </summary>
    private bool cableFixed;

    protected override void DoInitialize()
    {
        base.DoInitialize();
        brokenCable.OnToggle += OnBrokenCableToggle;
    }

    void OnBrokenCableToggle(bool cableFixed)
    {
        this.cableFixed = cableFixed;
        TryToggleLights();
    }

    protected override void DoToggleOnInteract()
    {
        base.DoToggleOnInteract();
        TryToggleLights();
    }

    protected override void DoToggleOffInteract()
    {
        base.DoToggleOffInteract();
        TryToggleLights();
    }

    private void TryToggleLights()
    {
        foreach (var slot in LightbulbSlots)
        {
            // Slots store the state even when empty, so a bulb screwed in later shows it.
            slot.ToggleLight(on && cableFixed);
        }
    }
}
