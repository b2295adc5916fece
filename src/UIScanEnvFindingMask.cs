/*
 * Fixed overlay that the Cassini scan view shows while its anchor finder is still searching; it
 * only loads its prefab, and its other overrides do nothing.
 */
using UnityEngine;

public class UIScanEnvFindingMask : TTUIPage
{

    public UIScanEnvFindingMask()
        : base(
            UIType.Fixed,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui3/UIScanEnvFindingMask";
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
