/*
 * Shows a help page with step labels, the current entity's avatar sprite, and a location layer
 * that appears only for the "moon" asset key. Awake caches the controls. Refresh fills them from
 * fixed text ids, sets a back button closing the page through the transition mask, and plays a
 * help movie. Active and WillHide bracket a page view named after the scan target.
 */
using System;
using System.Linq;
using DG.Tweening;
using DordeZo;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;

public class UIHelpCard : TTUIPage
{
    private Text _txtTitle;
    private Text _txtSubtile1;
    private Text _txtSubtile2;
    private Text _txtBottom;
    private Text _txtStep1;
    private Text _txtStep2;
    private Text _txtStep3;
    private Image _imgAvatar;
    private GameObject _pointLayer;

    public UIHelpCard() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIHelpCard";
    }

    public override void Awake(GameObject go)
    {
        _txtTitle =TransformHelpers.FindNest(go.transform, "TxtTitle").GetComponent<Text>();
        _txtSubtile1 = TransformHelpers.FindNest(go.transform, "TxtSubtile1").GetComponent<Text>();
        _txtSubtile2 = TransformHelpers.FindNest(go.transform, "TxtSubtile2").GetComponent<Text>();
        _txtBottom = TransformHelpers.FindNest(go.transform, "TxtBottom").GetComponent<Text>();
        _txtStep1 = TransformHelpers.FindNest(go.transform, "TxtStep1").GetComponent<Text>();
        _txtStep2 = TransformHelpers.FindNest(go.transform, "TxtStep2").GetComponent<Text>();
        _txtStep3 = TransformHelpers.FindNest(go.transform, "TxtStep3").GetComponent<Text>();
        // The avatar image is found under the child named imgMoon.
        _imgAvatar =  TransformHelpers.FindNest(go.transform, "imgMoon").GetComponent<Image>();
        _pointLayer = TransformHelpers.FindNest(go.transform, "LocationPoint").gameObject;
    }

    private void fillText()
    {
        // Text ids 38 to 44 fill the seven labels in field order, rewritten on every Refresh.
        _txtTitle.text = TextService.TxtById(38);
        _txtSubtile1.text = TextService.TxtById(39);
        _txtSubtile2.text = TextService.TxtById(40);
        _txtBottom.text = TextService.TxtById(41);
        _txtStep1.text = TextService.TxtById(42);
        _txtStep2.text = TextService.TxtById(43);
        _txtStep3.text = TextService.TxtById(44);
    }

    public override void Refresh()
    {
        fillText();
        ToolbarService.Show(new ToolbarItemBase[]
        {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o =>
            {
                UITransitionMask.Transition(() =>
                {
                    ClosePage(this);
                });
            }),
            ToolbarItemFactory.Take<NullToolbarItem>()
        }, Toolbar3.Style.NoText);
      
        // The entity's PlanetKey picks display data whose assets key gives the avatar name; the
        // asset is fetched by entity Id plus that name.
        var entity = EntityService.Default.CurrentEntity.Value;
        var data =ArDisplayObjectService.GetDataByKey(entity.PlanetKey);
        var avatar = AssetsLoadManager2.Default.AvatarName(data.assets);
        Sprite spriteAvatar = null;
        UnityEngine.Object[] assets;

        // The sprite is set only for a found, non-empty array; First needs an element whose exact
        // type is Sprite, otherwise the image gets null.
        if (AssetsLoadManager2.Default.TryGetAsset(entity.Id, avatar,out assets)
            && assets != null && assets.Length > 0)
        {
            spriteAvatar =
                assets.First(i => i.GetType() == typeof(Sprite)) as Sprite;
        }
        _imgAvatar.sprite = spriteAvatar;
        // The location layer shows only for the "moon" assets key, while "moon08" plays for every
        // entity.
        _pointLayer.SetActive(data.assets == "moon");
        MovieService.Default.PlayHelpMovieFullScreen("moon08");
    }

    public override void Active()
    {
        base.Active();
        UmengBridge.BeginPageView("UIHelpCard"+ScanViewController.Default.ScanTarget);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void WillHide()
    {
        base.WillHide();
        // Rebuilt from ScanTarget, so it pairs with the name begun in Active only if the target
        // has not changed.
        UmengBridge.EndPageView("UIHelpCard"+ScanViewController.Default.ScanTarget);
    }
}
