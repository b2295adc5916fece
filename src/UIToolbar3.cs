using UnityEngine;

/// <summary>
/// Fixed page around the Toolbar3 view. ToolbarService shows it with the items to lay out as data
/// and then sets the bar's style.
/// </summary>
public class UIToolbar3 : TTUIPage
{
    private Toolbar3 toolbar;

    public UIToolbar3() : base(UIType.Fixed, UIMode.DoNothing, UICollider.Normal)
    {
        uiPath = "toolbar/Toolbar3";
    }

    public override void Awake(GameObject go)
    {
        toolbar = go.GetComponent<Toolbar3>();
    }

    public override void Refresh()
    {
        var items = data as ToolbarItemBase[];
        if (items != null)
        {
            toolbar.SetItems(items);
        }
    }

    public void SetToolbarStyle(Toolbar3.Style style)
    {
        if (toolbar != null)
        {
            toolbar.style = style;
        }
    }
}
