/*
 * Fixed overlay that loads the model-scanning mask prefab; the game scan view shows it while
 * scanning and closes it when the game view opens.
 */
using UnityEngine;

public class UIScanModelMask : TTUIPage
{

    public UIScanModelMask()
        : base(
            UIType.Fixed,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui3/UIScanModelMask2";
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
