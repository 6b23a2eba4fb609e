/*
 * TV screen that turns on by scaling up from a flattened scale, picking a random frame group and
 * starting its sound. While on, Update cycles that group's textures on the material every
 * updateInterval seconds. Turning off flattens the screen again and stops the sound. IsScreenOn
 * lets Cinema3DScreen read the state, and ScreenFrameGroup supplies the frames and sound.
 */
using UnityEngine;
using DG.Tweening;

public class RPMScreen : RPMToggleTouchInteract
{
    [SerializeField]
    bool scaleUp = true;
    [SerializeField]
    ScreenFrameGroup[] groups;
    Vector3 originalScale;

    Texture2D[] currentFrames;
    int index;
    Material tvMaterial;

    float interval;
    [SerializeField]
    float updateInterval = 0.1f;

    int screenSoundID;

    public bool IsScreenOn{
        get{
            return on;
        }
    }

    protected override void DoInitialize()
    {
        originalScale = transform.localScale;
        // Zero y and z scale hide the screen until it is turned on; the real scale is saved just
        // before.
        transform.localScale = new Vector3(0.7f,0,0);
        // Renderer.material returns this renderer's own material instance, so frame swaps do not
        // change other objects that share the asset.
        tvMaterial = GetComponent<Renderer>().material;
        // The IgnoreChangeColor tag makes material swaps that check it, like RedCar's, leave this
        // renderer alone.
        tag = City2Tag.IgnoreChangeColor;
    }

    void OnDestroy()
    {
        // Kills scale tweens so no OnComplete callback runs on a destroyed screen.
        transform.DOKill();
    }

    protected override void DoToggleOnInteract()
    {
        TurnOnTV();
    }

    protected override void DoToggleOffInteract()
    {
        TurnOffTV();
    }

    public void TurnOnTV()
    {
        if (scaleUp) {
            // With scaleUp, interaction comes back only when the 0.1 s tween completes.
            transform.DOScale(originalScale, 0.1f).OnComplete(EnableInteract);
        }
        else {
            transform.localScale = originalScale;
            EnableInteract();
        }

        ScreenFrameGroup group = GetRandomScreenFrameGroup();
        currentFrames = group.Frames;
        // The frame index restarts, and interval was zeroed when turned off, so the first frame
        // appears on the next Update.
        index = 0;

        screenSoundID = RolePlaySoundHelper.PlaySound(group.Sound);

        on = true;
    }

    public void TurnOffTV()
    {
        if (scaleUp) {
            transform.DOScale(new Vector3(0.7f,0,0), 0.1f).OnComplete(EnableInteract);
        }
        else {
            transform.localScale = new Vector3(0.7f,0,0);
            EnableInteract();
        }

        interval = 0;
        RolePlaySoundHelper.StopSound(screenSoundID);
        on = false;
    }

    ScreenFrameGroup GetRandomScreenFrameGroup()
    {
        return groups[Random.Range(0, groups.Length)];
    }

    void Update()
    {
        if (on)
        {
            // Example: with updateInterval 0.1 and 3 frames, frames show 0, 1, 2, 0 and so on,
            // each for about 0.1 s, and index wraps once it passes the last frame.
            if (interval > 0)
            {
                interval -= Time.deltaTime;
            }
            else
            {                
                if (index >= currentFrames.Length)
                {
                    index = 0;
                }

                tvMaterial.mainTexture = currentFrames[index];
                index++;
                interval = updateInterval;
            }
        }
    }
}

/// <summary>
/// One set of screen frames and the sound played with them; RPMScreen picks one at random.
/// </summary>
public class ScreenFrameGroup : MonoBehaviour
{
    [SerializeField]
    Texture2D[] frames;
    [SerializeField]
    string sound;

    public Texture2D[] Frames
    { 
        get
        {
            return frames;
        }
    }

    public string Sound
    { 
        get
        {
            return sound;
        }
    }
}
