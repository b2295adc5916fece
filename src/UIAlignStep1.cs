/*
 * Runs the first alignment page: it shows the avatar sprite for the current entity's planet, and a
 * spring button switches between the moon texture ball with a full-opacity avatar and no ball with
 * a dimmed avatar. Refresh rebuilds the toolbar, loads the sprite, starts in the dimmed state, and
 * hides the page root and mesh ball while the scan view is scanning. Each planet change reads the
 * scan view's current status, chains show and hide calls on it, and hands it to
 * PlanetManager.ChangeStatus. Next and Back step the AlignmentController; Back first restores moon
 * AR.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DordeZo.Model;
using DordeZo.Services;
using DordeZo;

public class UIAlignStep1 : TTUIPage {
    public UIAlignStep1():base(UIType.Fixed, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom){
        uiPath = "ui3/UIAlignStep1";
    }

    /// <summary>
    /// Both avatar images get the same sprite in Refresh, but only the first one's alpha marks the
    /// on or off state.
    /// </summary>
    private Image imgVirtualAvatar1;
    private Image imgVirtualAvatar2;
    private SpringButton spbtnVirtualModel;
    private Button btnNext;
    /// <summary>
    /// The page root is kept so Refresh can hide the whole page while scanning.
    /// </summary>
    private GameObject objUI;

    private void goNext()
    {
        AlignmentController.Default.Next();
    }

    private void goBack()
    {
        // Restoring moon AR and hiding the texture and mesh balls before stepping back keeps the
        // planet from being left showing the texture ball turned on by this page.
        backState();
        AlignmentController.Default.Back();
    }

    /// <summary>
    /// A true touch state shows the texture ball, and false hides it again.
    /// </summary>
    private void SpbtnVirtualModel_OnTouchStateChange(bool on)
    {
        if (on)
            state1();
        else
            state2();
    }

    private void backState()
    {
        var currentView = ScanViewController.Default.View as UIScanViewPlanet;
        var status = currentView.CurrentPlanetStatus();
        status.HideMoonTexture().ShowMoonAr().HideMeshBall();
        PlanetManager.Default.ChangeStatus(status);
    }

    private void showTextureBall()
    {
        var currentView = ScanViewController.Default.View as UIScanViewPlanet;
        var status = currentView.CurrentPlanetStatus();
        // Only the moon texture is shown here; AR moon, mesh ball and galaxy are all hidden.
        status.ShowMoonTexture().HideMoonAr().HideMeshBall().HideGalaxy();
        PlanetManager.Default.ChangeStatus(status);
    }

    private void hideTextureBall()
    {
        var currentView = ScanViewController.Default.View as UIScanViewPlanet;
        var status = currentView.CurrentPlanetStatus();
        // Unlike backState, this also hides the AR moon, so no moon view is left visible.
        status.HideMoonTexture().HideMoonAr().HideMeshBall().HideGalaxy();
        PlanetManager.Default.ChangeStatus(status);
    }

    private void state1()
    {
        // Alpha 1 against 0.35 in state2 is the only visual cue of whether the texture ball is on.
        imgVirtualAvatar1.color = new Color(1, 1, 1, 1);
        showTextureBall();
    }

    private void state2()
    {
        imgVirtualAvatar1.color = new Color(1, 1, 1, 0.35f);
        hideTextureBall();
    }

    public override void Awake(GameObject go)
    {
        objUI = go;
        // FindNest looks children up by name, so these strings must match the child names in the
        // loaded UI object.
        imgVirtualAvatar1 = TransformHelpers.FindNest(go.transform, "ImgVirtualAvatar1").GetComponent<Image>();
        imgVirtualAvatar2 = TransformHelpers.FindNest(go.transform, "ImgVirtualAvatar2").GetComponent<Image>();
        btnNext = TransformHelpers.FindNest(go.transform, "BtnNext").GetComponent<Button>();
        spbtnVirtualModel = TransformHelpers.FindNest(go.transform, "ImgVirtual").GetComponent<SpringButton>();

        btnNext.onClick.AddListener(goNext);
        spbtnVirtualModel.OnTouchStateChange += SpbtnVirtualModel_OnTouchStateChange;
    }

    public override void Refresh()
    {
        var titleToolbarItem = ToolbarItemFactory.Take<TitleToolbarItem>() as TitleToolbarItem;
        titleToolbarItem.SetTextId(235);
        ToolbarService.Show(new ToolbarItemBase[] {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o => goBack()),
            titleToolbarItem,
            ToolbarItemFactory.Take<NullToolbarItem>()
        }, Toolbar3.Style.NoText);

        // The entity's PlanetKey selects the display data, whose default assets give the avatar
        // asset name; the asset itself is then looked up under the entity Id.
        var placeEntity = EntityService.Default.CurrentEntity.Value;
        var data = ArDisplayObjectService.GetDataByKey(placeEntity.PlanetKey);
        var avatarName = AssetsLoadManager2.Default.VirtualAvatarName(data.DefaultAssets());
        // If the lookup fails or returns a null or empty array, the sprite stays null and both
        // images are cleared.
        Sprite avatarTexture = null;
        UnityEngine.Object[] avatarAssets;
        if (AssetsLoadManager2.Default.TryGetAsset(placeEntity.Id, avatarName, out avatarAssets) && avatarAssets != null && avatarAssets.Length > 0)
        {
            avatarTexture = avatarAssets.First(i => i.GetType() == typeof(Sprite)) as Sprite;
        }
        imgVirtualAvatar1.sprite = avatarTexture;
        imgVirtualAvatar2.sprite = avatarTexture;
        // Each refresh starts with the texture ball hidden and the avatar dimmed, whatever state
        // the spring button was in before.
        state2();
        bool isScanning = ScanViewController.Default.State == ScanViewController.ViewState.Scanning;
        // While scanning, the page root is hidden and the mesh ball is hidden too; otherwise the
        // page is shown.
        objUI.SetActive(!isScanning);
        if (isScanning)
        {
            var currentView = ScanViewController.Default.View as UIScanViewPlanet;
            var status = currentView.CurrentPlanetStatus();
            PlanetManager.Default.ChangeStatus(status.HideMeshBall());
        }
        // 暂停定位
        UnityMainThreadDispatcher.Instance().StartCoroutine(LocationManager.Default.viewer.Hide());

        AlignmentController.SetLocationCount(2);
            }

    public override void Active()
    {
        base.Active();
        // ScanTarget is appended so each target is tracked as its own page; Hide ends the view
        // under the same name.
        UmengBridge.BeginPageView("UIAlignStep1" + ScanViewController.Default.ScanTarget);
    }

    public override void Hide()
    {
        base.Hide();
        UmengBridge.EndPageView("UIAlignStep1" + ScanViewController.Default.ScanTarget);
    }
}
