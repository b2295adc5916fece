using UnityEngine;
using System;

/// <summary>
/// Item loaded from "toolbar/OpenPack"; reports the toggle's new state on click.
/// </summary>
public class PackStateToolbarItem : ToolbarItemBase, IToolbarItemLoadable
{
    private const string path = "toolbar/OpenPack";

    protected override void init(UnityEngine.Object obj)
    {
        base.init(obj);

        var btn = component.GetComponentInChildren<ToggleButtonImage>();
        btn.OnClick = (on) =>
        {
            callClick(on);

        };
    }

    /// <summary>
    /// Changes the toggle from code without calling OnClick, so no click is reported back.
    /// </summary>
    public void SetState(bool on)
    {
        // Inactive children too: the pooled item is still inactive when the page sets its state.
        var btn = component.GetComponentInChildren<ToggleButtonImage>(true);
        btn.SetOn(on, false);
    }

    #region ILoadable implementation

    /// <summary>
    /// 加载基础预置 
    /// </summary>
    /// <returns>The load base.</returns>
    public UnityEngine.Object Load()
    {
        // Loads and wires up the prefab, then frees assets no longer referenced.
        var obj = Resources.Load(path);
        init(obj);
        Resources.UnloadUnusedAssets();
        return obj;
    }

    #endregion
}
