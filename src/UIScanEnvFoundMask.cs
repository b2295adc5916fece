/*
 * Fixed overlay that the Cassini scan view shows once its finder has found an anchor but nothing
 * is placed yet; it only loads its prefab.
 */
using UnityEngine;

public class UIScanEnvFoundMask : TTUIPage
{

    public UIScanEnvFoundMask()
        : base(
            UIType.Fixed,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui3/UIScanEnvFoundMask";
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
