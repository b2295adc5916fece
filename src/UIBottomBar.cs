/*
 * Wires a fixed bottom bar with three buttons, once, in Awake. Shop opens an external shop page in
 * the current language and logs an analytics event. The AR and Settings buttons each hand two
 * calls to BottomBarHelper.Default.
 */
using System;

using DordeZo;
using DordeZo.Services;

using UnityEngine;
using UnityEngine.UI;

public class UIBottomBar : TTUIPage
{
    private Button btnShop;
    private Button btnAr;
    private Button btnSettings;

    public UIBottomBar() : base(UIType.Fixed, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui3/UIBottomBar";
    }

    public override void Awake(GameObject go)
    {
        btnShop = TransformHelpers.FindNest(go.transform, "BtnShop").GetComponent<Button>();
        btnAr = TransformHelpers.FindNest(go.transform, "BtnAr").GetComponent<Button>();
        btnSettings = TransformHelpers.FindNest(go.transform, "BtnSettings").GetComponent<Button>();

        btnShop.onClick.AddListener(() =>
        {
            // Lowercased once so the URL and the analytics attribute carry the same value, for
            // example "EN" becomes "en".
            string l = OptionsService.Default.Language.ToLower();
            string openurl = "http://shop.example/getit?lang=" + l;
            Application.OpenURL(openurl);
            
            UmengBridge.EventWidthAttr("JumpToShop", new System.Collections.Generic.Dictionary<string, string>() { { "lang", l } });
        });


        btnAr.onClick.AddListener(() =>
        {
            // The click event is reported first, then the go-back step runs; Settings follows the
            // same order.
            BottomBarHelper.Default.ClickArEvent();
            BottomBarHelper.Default.ArGoBack();

        });

        btnSettings.onClick.AddListener(() =>
        {
            BottomBarHelper.Default.ClickSettingsEvent();
            BottomBarHelper.Default.SettingsGoBack();
        });
    }

    public override void Refresh()
    {

    }

}
