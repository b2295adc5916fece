/*
 * Declares a page built as a game object in HideOther mode, with its layout at ui/UIARPage; its
 * Awake, Refresh and GotoArPage bodies are empty.
 */
using DG.Tweening;
using DordeZo;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

public class UIARPage : TTUIPage
{

    public UIARPage() : base(UIType.GameObject, UIMode.HideOther, UICollider.Normal,
        UIFillMode.TopAndBottom)
    {
        uiPath = "ui/UIARPage";
    }

    public override void Awake(GameObject go)
    {

    }


    public override void Refresh()
    {


    }

    void GotoArPage()
    {

    }

}
