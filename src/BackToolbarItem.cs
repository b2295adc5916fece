/*
 * Back toolbar item: loads its prefab from Resources and reports a null-argument click both when
 * its child Button is pressed and when the Escape key is released.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BackToolbarItem : ToolbarItemBase,IToolbarItemLoadable
{
    private const string path = "toolbar/Back";

    /// <summary>
    /// Width comes from the prefab's own RectTransform rather than a fixed value.
    /// </summary>
    public override float Width()
    {
        return component.GetComponent<RectTransform>().rect.width;
    }

    protected override void init(UnityEngine.Object obj)
    {
        base.init(obj);

        var btn = component.GetComponentInChildren<Button>();
        btn.onClick.AddListener(() => {
            callClick(null);
        });
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            callClick(null);
        }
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
