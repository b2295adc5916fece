using UnityEngine;

/// <summary>
/// Fixed overlay shown over a model once it has been found and is on show; UIScanViewPlanet
/// closes it while scanning and while a location is open.
/// </summary>
public class UIShowModelMask : TTUIPage
{

    public UIShowModelMask()
        : base(
            UIType.Fixed,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui3/UIShowModelMask";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
    }


    public override void Refresh()
    {

    }

    public override void RefreshTextFont()
    {
    }

}
