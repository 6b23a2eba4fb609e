/*
 * Runs the encyclopedia screen: it wires up page contents when opened, slides the panel down with
 * a bounce, and slides it back up on close. Open and Close are both ignored while a slide is
 * running, so the saved main-camera field of view is always recorded before Close restores it.
 * While the screen is open, the main camera's field of view is forced to 1, and the encyclopedia
 * camera's raycaster is enabled only once the panel has landed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using ZenvoRix;

/// <summary>
/// Unity can't serialize an array of arrays, so this wrapper lets the inspector hold one sprite
/// list per sorting order.
/// </summary>
[System.Serializable]
public class SpriteArray
{
    public SpriteRenderer[] spriteArray;
}

public class EncyclopediaManager : MonoBehaviour
{
    bool inScreen = false;
    /// <summary>
    /// True from the start of Open until the start of Close, including the slide times.
    /// </summary>
    public bool InScreen
    {
        get { return this.inScreen; }
    }

    [SerializeField]
    private float appearDownSpeed = 0.8f;
    [SerializeField]
    private float disappearSpeed = 0.5f;

    [SerializeField]
    private Camera encyclopediaCamera;

    [SerializeField]
    private EncyclopediaBuilding firstSelectedBuilding;

    [SerializeField]
    private EncyclopediaPageGroup pageGroup;
    [SerializeField]
    private EncyclopediaCombination combination;

    [SerializeField]
    private DPScrollView scrollView;

    [SerializeField]
    private Material normalMaterial;
    [SerializeField]
    private Material grayscaleMaterial;

    [SerializeField]
    private Transform buildingSelected;

    [SerializeField]
    private Transform[] unlockbuildingsForAnimal;

    [SerializeField]
    private AutoFitScreen[] autoFitScreens;

    [SerializeField]
    private int[] sortLayerArray;
    [SerializeField]
    private SpriteArray[] spriteArray;

    [SerializeField]
    private EncyclopediaAnimal[] encyclopediaAnimals;

    EncyclopediaBuilding[] encyclopediaBuildings;
    /// <summary>
    /// Static, so it survives closing; on the next open it is clicked again so the same entry is
    /// selected. It is cleared when the manager is destroyed.
    /// </summary>
    public static EncyclopediaBuilding lastEncyclopediaBuilding;

    [SerializeField]
    private SVGImporter.SVGRenderer scrollBGMeshRenderer;

    void OnDestroy()
    {
        lastEncyclopediaBuilding = null;
        transform.DOKill();
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Component lookups are cached on the first call and replace the serialized animal list. Init
    /// is re-run on every open, so shared references are refreshed each time.
    /// </summary>
    void InitBuildings()
    {
        if (encyclopediaBuildings == null)
        {
            encyclopediaBuildings = pageGroup.GetComponentsInChildren<EncyclopediaBuilding>();
            encyclopediaAnimals = pageGroup.GetComponentsInChildren<EncyclopediaAnimal>();
        }
        for (int i = 0; i < encyclopediaBuildings.Length; i++)
        {
            encyclopediaBuildings[i].selectedBG = buildingSelected;
            encyclopediaBuildings[i].unlockbuildingsForAnimal = this.unlockbuildingsForAnimal;
            encyclopediaBuildings[i].Init(combination, normalMaterial, grayscaleMaterial, scrollView);
        }
    }

    void InitAnimals()
    {
        for (int i = 0; i < encyclopediaAnimals.Length; i++)
        {
            encyclopediaAnimals[i].selectedBG = buildingSelected;
            encyclopediaAnimals[i].unlockbuildingsForAnimal = this.unlockbuildingsForAnimal;
            encyclopediaAnimals[i].Init(combination, scrollView);
        }
    }

    bool isTweening = false;
    float mainCameraFOV;
    public void Open()
    {
        if (isTweening) return;

        this.inScreen = true;
        isTweening = true;

        UISoundPlayer.PlaySound("WikiTap");

        // Moving the camera up to the panel's parent keeps it still while the panel itself slides.
        if (encyclopediaCamera.transform.parent == transform)
        {
            encyclopediaCamera.transform.parent = transform.parent;
        }
        // Input through the encyclopedia camera stays off until the panel has landed in DelayOpen.
        encyclopediaCamera.GetComponent<DPRaycastCamera>().enabled = false;

        gameObject.SetActive(true);
        InitBuildings();
        InitAnimals();

        for (int i = 0; i < this.autoFitScreens.Length; i++)
        {
            this.autoFitScreens[i].gameObject.SetActive(true);
        }
        // spriteArray[i] takes sortLayerArray[i]'s order, so spriteArray must be at least as long
        // as sortLayerArray.
        for (int i = 0; i < this.sortLayerArray.Length; i++)
        {
            SpriteArray sprites = this.spriteArray[i];
            for (int j = 0; j < sprites.spriteArray.Length; j++)
            {
                sprites.spriteArray[j].sortingOrder = sortLayerArray[i];
            }

        }

        StartCoroutine(DelayOpen());
    }

    IEnumerator DelayOpen()
    {
        yield return new WaitForEndOfFrame();
        // The panel starts 16 units above and falls to 0 over appearDownSpeed.
        this.transform.localPosition = new Vector3(0, 16, transform.localPosition.z);
        this.encyclopediaCamera.gameObject.SetActive(true);

        Vector3 scrollPos = this.scrollBGMeshRenderer.transform.localPosition;
        this.scrollBGMeshRenderer.transform.localPosition = new Vector3(0, scrollPos.y, scrollPos.z);
        Tweener bounceTween = transform.DOLocalMove(new Vector3(0, 0, transform.localPosition.z), appearDownSpeed, false).SetEase(Ease.OutBounce);

        if (lastEncyclopediaBuilding != null)
        {
            lastEncyclopediaBuilding.ClickHandle();
        }

        yield return new WaitForSeconds(appearDownSpeed);

        mainCameraFOV = Camera.main.fieldOfView;
        // The saved value is what Close puts back.
        Camera.main.fieldOfView = 1f;

        encyclopediaCamera.GetComponent<DPRaycastCamera>().enabled = true;
        if (firstSelectedBuilding != null)
        {
            firstSelectedBuilding.ClickHandle();
            // Nulling it means the default selection is applied only on the first open.
            firstSelectedBuilding = null;
        }

        // isTweening is released only after the bounce tween has actually stopped.
        yield return null;
        while (bounceTween.IsPlaying())
        {
            yield return null;
        }
        isTweening = false;
    }

    public void Close()
    {
        if (isTweening) return;

        inScreen = false;
        isTweening = true;
        StartCoroutine(StartClose());
    }

    IEnumerator StartClose()
    {
        // Open blocks Close until DelayOpen has saved mainCameraFOV, so the value restored here is
        // a real one.
        Camera.main.fieldOfView = mainCameraFOV;
        UISoundPlayer.PlaySound("Select");

        transform.DOLocalMove(new Vector3(0, 16, transform.localPosition.z), disappearSpeed, false);

        yield return new WaitForSeconds(this.disappearSpeed);

        isTweening = false;
        gameObject.SetActive(false);
        encyclopediaCamera.gameObject.SetActive(false);
    }

}
