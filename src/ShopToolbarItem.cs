/*
 * Toolbar item for the "toolbar/Shop" prefab, loaded like the other items. init instantiates it,
 * sends its first Button's clicks to callClick(null), and caches the ImgNumBG badge image, a Text
 * found under it, and the TxtLab label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopToolbarItem : ToolbarItemBase, IToolbarItemLoadable
{

    const string path = "toolbar/Shop";

    Image imgTips;
    Text txtGetItNum;
    Text txtLab;

    protected override void init(Object obj)
    {
        base.init(obj);

        Button btn = component.GetComponentInChildren<Button>();

        btn.onClick.AddListener(() =>
        {
            callClick(null);
        });


        imgTips = component.transform.FindNest("ImgNumBG").GetComponent<Image>();
        // The count text is looked up under the badge image, so it has to be a child of ImgNumBG.
        txtGetItNum = imgTips.GetComponentInChildren<Text>();

        txtLab = component.transform.FindNest("TxtLab").GetComponent<Text>();
    }

    public Object Load()
    {
        Object obj = Resources.Load(path);

        init(obj);

        Resources.UnloadUnusedAssets();   //卸载资源

        return obj;
    }
}
