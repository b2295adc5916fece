/*
 * Toolbar button item that loads its prefab from Resources, sends each click on the prefab's child
 * Button to callClick with a null argument, and keeps a reference to the nested Text named TxtLab.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AddToolbarItem : ToolbarItemBase,IToolbarItemLoadable
{
    private const string path = "toolbar/Add";
    private Text txtLab;

    protected override void init(UnityEngine.Object obj)
    {
        // Called before component is read below.
        base.init(obj);

        var btn = component.GetComponentInChildren<Button>();
        btn.onClick.AddListener(() => {
            callClick(null);
        });
        txtLab = TransformHelpers.FindNest(component.transform, "TxtLab").GetComponent<Text>();
    }

    #region ILoadable implementation

    /// <summary>
    /// 加载基础预置 
    /// </summary>
    /// <returns>The load base.</returns>
    public UnityEngine.Object Load()
    {
        var obj = Resources.Load(path);
        init(obj);
        Resources.UnloadUnusedAssets();
        return obj;
    }

    #endregion
}
