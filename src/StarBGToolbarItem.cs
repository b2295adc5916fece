/*
 * Toolbar item for the "toolbar/StarBG" prefab, built on a ToggleButtonImage. The toggle's OnClick
 * sends its state to callClick, and SetState changes the toggle without that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarBGToolbarItem : ToolbarItemBase, IToolbarItemLoadable
{

    const string path = "toolbar/StarBG";

    protected override void init(Object obj)
    {
        base.init(obj);

        ToggleButtonImage toggleBtn = component.GetComponentInChildren<ToggleButtonImage>();

        // This is an assignment, not +=, so any OnClick already set on the prefab's toggle is
        // replaced.
        toggleBtn.OnClick = new System.Action<bool>((bool on) => 
        {
            callClick(on);
        });
    }

    /// <summary>
    /// 改变开关状态 (不会产生回调)
    /// </summary>
    /// <param name="on"></param>
    public void SetState(bool on)
    {
        // The toggle is looked up again on every call instead of being cached.
        ToggleButtonImage toggleBtn = component.GetComponentInChildren<ToggleButtonImage>();
        toggleBtn.SetOn(on, false); 
    }

    public Object Load()
    {
        Object obj = Resources.Load(path);

        init(obj);

        Resources.UnloadUnusedAssets();   //卸载资源

        return obj;
    }
}
