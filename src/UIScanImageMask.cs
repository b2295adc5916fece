/*
 * Fixed overlay that loads the paper-scanning mask prefab; the Cassini view shows it while
 * scanning an image target and closes it when showing.
 */
using UnityEngine;

public class UIScanImageMask : TTUIPage
{

    public UIScanImageMask()
        : base(
            UIType.Fixed,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui3/UIScanPaperMask2";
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
