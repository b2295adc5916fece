/*
 * Shows a help page for the current entity. Awake looks up the labels and images once, and Refresh
 * depends on those fields. Refresh fills the labels from text ids and sets a back button that
 * closes the page through a transition mask. It also loads the entity's avatar and virtual-avatar
 * sprites into the images and plays a full-screen help movie. Active and WillHide bracket a page
 * view named after the scan target.
 */
using System;
using System.Linq;
using DG.Tweening;
using DordeZo;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;

public class UIHelpAmend : TTUIPage
{
    private Text _txtTitle;
    private Text _txtTitleLocation;
    private Text _txtInfoLocation;
    private Text _txtTitleDirection;
    private Text _txtInfoDir1;
    private Text _txtInfoDir2;
    private Text _txtInfoDirection2;
    private Text _txtMoon0;
    private Text _txtMoon1;
    private Text _txtMoonSum;
    private Text _txtMoon0_1;
    private Text _txtMoon_1;
    private Text _txtAmend;
    private Image _imgVirtualIcon;
    private Image _imgVirtualPlanet;
    private Image _imgPlanetA;
    private Image _imgPlanetB;
    private Image _imgPlanetC;
    private GameObject _locationPoint;

    public UIHelpAmend() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIHelpAmend";
    }

    public override void Awake(GameObject go)
    {
        // Each lookup goes by child name through FindNest, so renaming a child in the layout
        // loaded from uiPath means changing the matching string here.
        _txtTitle = TransformHelpers.FindNest(go.transform, "TxtTitle").GetComponent<Text>();
        _txtTitleLocation = TransformHelpers.FindNest(go.transform, "TxtTitleLocation").GetComponent<Text>();
        _txtInfoLocation = TransformHelpers.FindNest(go.transform, "TxtInfoLocation").GetComponent<Text>();
        _txtTitleDirection = TransformHelpers.FindNest(go.transform, "TxtTitleDirection").GetComponent<Text>();
        _txtInfoDir1 = TransformHelpers.FindNest(go.transform, "TxtInfoDir1").GetComponent<Text>();
        _txtInfoDir2 = TransformHelpers.FindNest(go.transform, "TxtInfoDir2").GetComponent<Text>();
        _txtInfoDirection2 = TransformHelpers.FindNest(go.transform, "TxtInfoDirection2").GetComponent<Text>();
        _txtMoon0 = TransformHelpers.FindNest(go.transform, "TxtMoon0").GetComponent<Text>();
        _txtMoon1 = TransformHelpers.FindNest(go.transform, "TxtMoon1").GetComponent<Text>();
        _txtMoonSum = TransformHelpers.FindNest(go.transform, "TxtMoonSum").GetComponent<Text>();
        _txtMoon0_1 = TransformHelpers.FindNest(go.transform, "TxtMoon0_1").GetComponent<Text>();
        _txtMoon_1 = TransformHelpers.FindNest(go.transform, "TxtMoon_1").GetComponent<Text>();
        _txtAmend = TransformHelpers.FindNest(go.transform, "TxtAmend").GetComponent<Text>();
        _imgVirtualIcon = TransformHelpers.FindNest(go.transform, "ImgVIcon").GetComponent<Image>();
        _imgVirtualPlanet = TransformHelpers.FindNest(go.transform,"PlanetV2").GetComponent<Image>();
        _imgPlanetA = TransformHelpers.FindNest(go.transform, "PlanetA").GetComponent<Image>();
        _imgPlanetB = TransformHelpers.FindNest(go.transform, "PlanetB").GetComponent<Image>();
        _imgPlanetC = TransformHelpers.FindNest(go.transform, "PlanetC").GetComponent<Image>();
        _locationPoint = TransformHelpers.FindNest(go.transform, "ImgLocation").gameObject;
    }

    private void fillText()
    {
        _txtTitle.text = TextService.TxtById(28);
        _txtTitleLocation.text = TextService.TxtById(29);
        _txtInfoLocation.text = TextService.TxtById(30);
        _txtTitleDirection.text = TextService.TxtById(31);
        _txtInfoDir1.text = TextService.TxtById(6); 
        _txtInfoDir2.text = TextService.TxtById(32);
        _txtInfoDirection2.text = TextService.TxtById(33);
        _txtMoon0.text = TextService.TxtById(34);
        _txtMoon1.text = TextService.TxtById(35);
        _txtMoonSum.text = TextService.TxtById(36);
        // Ids 34 and 35 are each used twice, so TxtMoon0_1 shows the same text as TxtMoon0, and
        // TxtMoon_1 the same as TxtMoon1.
        _txtMoon0_1.text = TextService.TxtById(34);
        _txtMoon_1.text = TextService.TxtById(35);
        _txtAmend.text = TextService.TxtById(37);
    }

    public override void Refresh()
    {
        fillText();
        // The back item closes this page from inside the callback passed to
        // UITransitionMask.Transition, and a NullToolbarItem fills the second slot.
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

        // The current entity's PlanetKey selects display data whose assets key yields both sprite
        // names; assets are then fetched by entity Id plus that name.
        var entity = EntityService.Default.CurrentEntity.Value;
        var data =ArDisplayObjectService.GetDataByKey(entity.PlanetKey);
        var avatar = AssetsLoadManager2.Default.AvatarName(data.assets);
        var virtualAvatar = AssetsLoadManager2.Default.VirtualAvatarName(data.assets);
        Sprite spriteAvatar = null;
        Sprite spriteVirtual = null;
        UnityEngine.Object[] assets;

        // A sprite is set only when TryGetAsset succeeds with a non-empty array; First then needs
        // an element whose runtime type is exactly Sprite, and the sprite otherwise stays null.
        if (AssetsLoadManager2.Default.TryGetAsset(entity.Id, avatar,out assets)
            && assets != null && assets.Length > 0)
        {
            spriteAvatar =
                assets.First(i => i.GetType() == typeof(Sprite)) as Sprite;
        }
        if (AssetsLoadManager2.Default.TryGetAsset(entity.Id, virtualAvatar,out assets)
            && assets != null&&assets.Length>0)
        {
            spriteVirtual =
                assets.First(i => i.GetType() == typeof(Sprite)) as Sprite;
        }

        // Both virtual images share one sprite and all three planet images share the other, so a
        // null sprite blanks a whole group.
        _imgVirtualIcon.sprite = spriteVirtual;
        _imgVirtualPlanet.sprite = spriteVirtual;
        _imgPlanetA.sprite = spriteAvatar;
        _imgPlanetB.sprite = spriteAvatar;
        _imgPlanetC.sprite = spriteAvatar;
        // The location marker is shown only when the assets key is exactly "moon".
        _locationPoint.SetActive(data.assets == "moon");
        MovieService.Default.PlayHelpMovieFullScreen("moon08");
    }

    public override void Active()
    {
        // Opening this page closes any UIAmendPanel page, then begins a page view whose name ends
        // with the current scan target.
        base.Active();
        ClosePage<UIAmendPanel>();
        UmengBridge.BeginPageView("UIHelpAmend" + ScanViewController.Default.ScanTarget);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void WillHide()
    {
        base.WillHide();
        // The name is rebuilt from ScanTarget here, so it matches the one begun in Active only
        // while ScanTarget is unchanged in between.
        UmengBridge.EndPageView("UIHelpAmend" + ScanViewController.Default.ScanTarget);
    }
}
