/*
 * Wraps the OnOffSwitch in the "toolbar/Space" prefab as a toolbar item. Each switch change goes
 * to callClick with the new bool state, and SetOn, SetOff and IsOn go straight to the switch.
 * These members use switcher, so they need Load to have run init first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceSwitchToolbarItem : ToolbarItemBase, IToolbarItemLoadable
{

    const string path = "toolbar/Space";
    OnOffSwitch switcher;

    protected override void init(Object obj)
    {
        base.init(obj);

        switcher = component.GetComponentInChildren<OnOffSwitch>();

        // Each init call subscribes again, so calling Load twice would forward every change twice.
        switcher.OnSwitch += Switcher_OnSwitch; 
    }

    void Switcher_OnSwitch(bool on)
    {
        callClick(on);
    }

    public void SetOn()
    {
        switcher.SetOn();
    }

    public void SetOff()
    {
        switcher.SetOff();
    }

    public bool IsOn
    {
        get { return switcher.IsOn; }
    }

    public Object Load()
    {
        Object obj = Resources.Load(path);

        init(obj);

        Resources.UnloadUnusedAssets();   //卸载资源

        return obj;
    }
}
