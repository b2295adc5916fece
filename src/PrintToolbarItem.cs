/*
 * Toolbar item loaded from the toolbar/Print prefab in Resources; a click on its child Button
 * calls callClick with a null argument.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PrintToolbarItem : ToolbarItemBase,IToolbarItemLoadable
{
    private const string path = "toolbar/Print";

    protected override void init(UnityEngine.Object obj)
    {
        base.init(obj);

        // Only the first Button found among the children is wired.
        var btn = component.GetComponentInChildren<Button>();
        btn.onClick.AddListener(() => {
            callClick(null);
        });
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
