/*
 * Drives the shader properties on an animal's head, body, sleep-mask and sleep-icon renderers.
 * Initialize picks a body add-on texture from defaultTextures, and ChangeClothTexture later swaps
 * that texture for clothing or restores it. SetColorMode switches among environment tint, plain
 * colour and grayscale. In Normal mode it registers the head and body materials with
 * City2EnvironmentManager; the other modes and OnDestroy unregister them. SetRenderInUI zeroes the
 * lighting strengths on all four materials for UI display.
 */
using UnityEngine;

public class AnimalRenderHelper : MonoBehaviour
{
    [SerializeField] private AnimalClothesHelper animalClothesHelper;

    [SerializeField] private Renderer headRender;
    [SerializeField] private Renderer bodyRender;
    [SerializeField] private Renderer sleepMaskRender;
    [SerializeField] private Renderer sleepIconRender;

    /// <summary>
    /// Initialize wraps its index over this array, so with 3 textures an index of 7 picks 7 % 3 =
    /// 1.
    /// </summary>
    [SerializeField] private Texture2D[] defaultTextures;
    /// <summary>
    /// Texture that ChangeClothTexture restores when the clothes helper has nothing for a type. It
    /// is set by Initialize, or read from the body material on the first clothing change.
    /// </summary>
    private Texture originalTexture = null;

    public void Initialize(int index)
    {
        // Guards the modulo against an empty array. Without a default, the body keeps its
        // material's current add-on texture, which ChangeClothTexture then treats as the original.
        if (defaultTextures.Length > 0)
        {
            originalTexture = defaultTextures[index % defaultTextures.Length];
            bodyRender.material.SetTexture("_AddOnTex", originalTexture);
        }
    }

    /// <summary>
    /// Undoes the head and body registration that Normal colour mode makes with the environment
    /// manager.
    /// </summary>
    void OnDestroy()
    {
        RemoveFromEnvironmentManager();
    }

    private void AddToEnvironmentManager()
    {
        City2EnvironmentManager.AddChangeColorMaterial(headRender.material);
        City2EnvironmentManager.AddChangeColorMaterial(bodyRender.material);
    }

    private void RemoveFromEnvironmentManager()
    {
        City2EnvironmentManager.RemoveChangeColorMaterial(headRender.material);
        City2EnvironmentManager.RemoveChangeColorMaterial(bodyRender.material);
    }

    /// <summary>
    /// Normal fetches the current master colour and gives it to all four materials, but only head
    /// and body get _TintBlend 1; the mask and icon keep blend 0. InHouse sets _Gray and _TintBlend
    /// to 0 everywhere, while Grey sets _Gray to 1 with no tint. Only Normal registers with the
    /// environment manager.
    /// </summary>
    public void SetColorMode(ColorMode mode)
    {
        switch (mode)
        {
            case ColorMode.Normal:
                {
                    AddToEnvironmentManager();

                    Color mainColor = City2EnvironmentManager.GetCurrentMaterColor();
                    headRender.material.SetColor("_TintColor", mainColor);
                    bodyRender.material.SetColor("_TintColor", mainColor);
                    sleepMaskRender.material.SetColor("_TintColor", mainColor);
                    sleepIconRender.material.SetColor("_TintColor", mainColor);

                    headRender.material.SetFloat("_Gray", 0f);
                    bodyRender.material.SetFloat("_Gray", 0f);
                    sleepMaskRender.material.SetFloat("_Gray", 0f);
                    sleepIconRender.material.SetFloat("_Gray", 0f);

                    headRender.material.SetFloat("_TintBlend", 1f);
                    bodyRender.material.SetFloat("_TintBlend", 1f);
                    sleepMaskRender.material.SetFloat("_TintBlend", 0f);
                    sleepIconRender.material.SetFloat("_TintBlend", 0f);
                }
                break;
            case ColorMode.InHouse:
                {
                    RemoveFromEnvironmentManager();

                    headRender.material.SetFloat("_Gray", 0f);
                    bodyRender.material.SetFloat("_Gray", 0f);
                    sleepIconRender.material.SetFloat("_Gray", 0f);
                    sleepMaskRender.material.SetFloat("_Gray", 0f);

                    headRender.material.SetFloat("_TintBlend", 0f);
                    bodyRender.material.SetFloat("_TintBlend", 0f);
                    sleepMaskRender.material.SetFloat("_TintBlend", 0f);
                    sleepIconRender.material.SetFloat("_TintBlend", 0f);
                }
                break;
            case ColorMode.Grey:
                {
                    RemoveFromEnvironmentManager();

                    headRender.material.SetFloat("_Gray", 1f);
                    bodyRender.material.SetFloat("_Gray", 1f);
                    sleepIconRender.material.SetFloat("_Gray", 1f);
                    sleepMaskRender.material.SetFloat("_Gray", 1f);

                    headRender.material.SetFloat("_TintBlend", 0f);
                    bodyRender.material.SetFloat("_TintBlend", 0f);
                    sleepMaskRender.material.SetFloat("_TintBlend", 0f);
                    sleepIconRender.material.SetFloat("_TintBlend", 0f);
                }
                break;
        }
    }

    /// <summary>
    /// Sets both light strengths to 0 on all four materials. Nothing in this class sets them back.
    /// </summary>
    public void SetRenderInUI()
    {
        headRender.material.SetFloat("_LightStrength", 0f);
        bodyRender.material.SetFloat("_LightStrength", 0f);
        sleepMaskRender.material.SetFloat("_LightStrength", 0f);
        sleepIconRender.material.SetFloat("_LightStrength", 0f);

        headRender.material.SetFloat("_LightShadowStrength", 0f);
        bodyRender.material.SetFloat("_LightShadowStrength", 0f);
        sleepMaskRender.material.SetFloat("_LightShadowStrength", 0f);
        sleepIconRender.material.SetFloat("_LightShadowStrength", 0f);
    }

    /// <summary>
    /// If the helper has no texture for the type, the remembered original is put back. The
    /// switch-outfit sound plays on every change, including a revert.
    /// </summary>
    public void ChangeClothTexture(RPMItemType type)
    {
        // Captures the body's current add-on texture before the first swap, so that texture can be
        // restored later.
        if (originalTexture == null) {
            originalTexture = this.bodyRender.material.GetTexture("_AddOnTex");
        }

        if (animalClothesHelper != null)
        {
            if (!animalClothesHelper.GetClothesFromHat(type, out Texture tex))
            {
                tex = originalTexture;
            }
            RolePlaySoundHelper.PlaySound("SwitchOutfit");
            this.bodyRender.material.SetTexture("_AddOnTex", tex);
        }
        else
        {
            // Without a clothes helper the texture is left unchanged and no sound plays.
            Debug.LogError("AnimalRenderHelper: no AnimalClothesHelper assigned on " + this.gameObject.name);
        }
    }
}
