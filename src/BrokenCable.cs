/*
 * Shows either a broken or a fixed cable model and plays sparks with a looping electricity sound
 * only while the cable is broken and the linked windmill button is on. Initialization subscribes
 * to the button's toggle event, parents the particle to its anchor and starts with the cable
 * broken. Button toggles and cable toggles both end in ToggleParticle, which reads the inherited
 * on flag together with the cached button state.
 */
using UnityEngine;

public class BrokenCable : RPMToggleTouchInteract
{
    [SerializeField] private GameObject brokenCable;
    [SerializeField] private GameObject fixedCable;
    [SerializeField] private ParticlePlayer particle;
    [SerializeField] private Transform particlePosition;
    [SerializeField] private ElectricWindmillButton button;
    [SerializeField] private string electricitySound;

    private bool buttonOn;
    private int electricitySoundId;

    protected override void DoInitialize()
    {
        base.DoInitialize();
        button.OnToggle += OnButtonToggle;
        particle.SetParent(particlePosition);
        BreakCable();
    }

    void OnButtonToggle(bool on)
    {
        buttonOn = on;
        ToggleParticle();
    }

    protected override void DoToggleOnInteract()
    {
        FixCable();
        EnableInteract();
    }

    protected override void DoToggleOffInteract()
    {
        BreakCable();
        EnableInteract();
    }

    private void BreakCable()
    {
        brokenCable.SetActive(true);
        fixedCable.SetActive(false);
        ToggleParticle();
    }

    private void FixCable()
    {
        brokenCable.SetActive(false);
        fixedCable.SetActive(true);
        ToggleParticle();
    }

    private void ToggleParticle()
    {  
        // Example: the button is on and the cable is broken, so sparks and sound play; fixing the
        // cable or turning the button off takes the else branch, which stops the particle and the
        // last stored sound id.
        if (!on && buttonOn)
        {
            particle.Play();
            electricitySoundId = RolePlaySoundHelper.PlaySound(electricitySound);
        }
        else
        {
            particle.Stop();
            RolePlaySoundHelper.StopSound(electricitySoundId);
        }
    }
}
