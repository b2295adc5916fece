/*
 * Toolbar item for the "toolbar/Settings" prefab. Load reads the prefab and init instantiates it
 * as component. init sends clicks on its first child Button to callClick with a null parameter and
 * caches the TxtLab label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsToolbarItem : ToolbarItemBase, IToolbarItemLoadable
{

    const string path = "toolbar/Settings";

    Text txtLab;

    protected override void init(Object obj)
    {
        base.init(obj);

        Button btn = component.GetComponentInChildren<Button>();

        btn.onClick.AddListener(() =>
        {
            callClick(null);
        });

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
