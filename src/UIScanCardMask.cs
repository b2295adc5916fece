/*
 * Fixed overlay page that only loads the card-scanning mask prefab; it has no controls, so Awake,
 * Refresh and RefreshTextFont do nothing.
 */
using UnityEngine;

public class UIScanCardMask : TTUIPage
{

    public UIScanCardMask()
        : base(
            UIType.Fixed,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui3/UIScanCardMask2";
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
