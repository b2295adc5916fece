/*
 * Creates a separate PlanetShow scene and links its product list to this overlay. Its
 * selection-stop events move the DianDianList highlight. Its horizontal-offset events set the
 * alpha of every child Text and of two named images. The public methods forward count, selection
 * and reset calls to the dots and the product list.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetInfoLayout : MonoBehaviour
{
    public delegate void UpdateDelegate();
    public event UpdateDelegate OnUpdate;

    public RectTransform sceneAnchor;
    public DianDianList diandianList;
    public GameObject scene;

    /// <summary>
    /// Read by PlanetShow.Start to place the product list.
    /// </summary>
    public Vector2 SceneAnchorPos { get { return sceneAnchor.anchoredPosition; } }

    public PlanetShow SelectSceneInstance { get; private set; }

    void Awake()
    {
        // Guards against creating a second scene if the instance is already set.
        if (SelectSceneInstance == null)
        {
            // The copy is placed at 10000, 10000, 0. Its layout field is set at once, before the
            // PlanetShow's Start runs and reads it.
            SelectSceneInstance = GameObject.Instantiate(
                scene,
                new Vector3(10000, 10000, 0),
                Quaternion.identity).GetComponent<PlanetShow>();
            SelectSceneInstance.gameObject.SetActive(true);
            SelectSceneInstance.layout = this;
            SelectSceneInstance.productList.OnSelectStop += ProductList_OnSelectStop;
            SelectSceneInstance.productList.OnOffsetX += ProductList_OnOffsetX;
        }
    }

    void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }

    void ProductList_OnOffsetX(float offsetAlpha)
    {
        RefreshAlpha(offsetAlpha);
    }

    void ProductList_OnSelectStop(int index)
    {
        diandianList.SetSelect(index);
    }

    /// <summary>
    /// Clamps to the 0 to 1 range, so 1.3 becomes 1 and -0.2 becomes 0. Texts and the two images
    /// are searched for again on every call.
    /// </summary>
    public void RefreshAlpha(float a)
    {
        if (a < 0) { a = 0; }
        if (a > 1) { a = 1; }

        var txtArr = GetComponentsInChildren<Text>();
        foreach (var t in txtArr)
        {
            var col = t.color;
            col.a = a;
            t.color = col;
        }
        var scanHintAlpha = TransformHelpers.FindNest(transform, "ImgBtnScan").GetComponent<Image>();
        refreshImageAlpha(scanHintAlpha, a);
        var downloadHintAlpha = TransformHelpers.FindNest(transform, "ImgBtnDownload").GetComponent<Image>();
        refreshImageAlpha(downloadHintAlpha, a);
    }

    void refreshImageAlpha(Image img, float a)
    {
        var col = img.color;
        col.a = a;
        img.color = col;
    }

    public void ResetPlanetList()
    {
        SelectSceneInstance.productList.Reset();
    }

    /// <summary>
    /// Moves the dot highlight and docks the product list to the same index, so both show the same
    /// selection.
    /// </summary>
    public void SetSelect(int index)
    {
        diandianList.SetSelect(index);
        SelectSceneInstance.productList.RefreshDockTo(index);
    }

    public void SetCount(int count)
    {
        diandianList.SetCount(count);
    }

    public ProductList GetProductList()
    {
        return SelectSceneInstance.productList;
    }
}
