/*
 * Toolbar item loaded from the toolbar/LocationOptions prefab that exposes the prefab's
 * TouchDropList instead of wiring a click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LocationOptionsToolbarItem : ToolbarItemBase,IToolbarItemLoadable
{
    private const string path = "toolbar/LocationOptions";

    public TouchDropList DropList { get; private set; }

    protected override void init(UnityEngine.Object obj)
    {
        base.init(obj);

        // DropList stays null until Load has run init.
        DropList = component.GetComponentInChildren<TouchDropList>();
    }

    #region ILoadable implementation

    public UnityEngine.Object Load()
    {
        var obj = Resources.Load(path);
        init(obj);
        Resources.UnloadUnusedAssets();
        return obj;
    }

    #endregion
}
