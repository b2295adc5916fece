/*
 * Drives the planet scan page through the base class's lifecycle hooks (onInit, onActive,
 * onScanning, onShowing, onWillHide), choosing masks, toolbars and planet display from the
 * ScanViewController flags for the current scan type. The planet status for each scan target is
 * cached in arStatus, and lastGalaxyState carries the user's galaxy-background choice into
 * refreshPlanet. While OnAmend is set, scanning and showing are redirected to the alignment view,
 * which calls hideAmendView when it closes. For environment AR, an EnvARComponent found in
 * onActive supplies anchor events, which place or lift the planet and switch between the finding
 * and found masks.
 */
using DG.Tweening;
using Mapbox.Unity.Location;
using DordeZo.Model;
using DordeZo.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DordeZo;

public class UIScanViewPlanet : UIScanViewBase
{

    public UIScanViewPlanet() { }

    /// <summary>
    /// Each read calls the factory again and binds a new click handler, so every toolbar array
    /// built from this property gets its own binding to showSelect.
    /// </summary>
    private ToolbarItemBase ItemBack
    {
        get
        {
            return ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent((o) =>
            {
                showSelect();
            });
        }
    }
    private ToolbarItemBase ItemAmend
    {
        get
        {
            return ToolbarItemFactory.Take<AmendToolbarItem>().SetClickEvent((o) =>
            {
                showAmendView();
            });
        }
    }
    /// <summary>
    /// The coroutine runs at the end of the frame, after the caller has returned the item and the
    /// toolbar has been shown. It then sets the switch to match the cached Galaxy flag of the
    /// current scan target.
    /// </summary>
    IEnumerator nextFrameToInitSwitch(SpaceSwitchToolbarItem item)
    {
        yield return new WaitForEndOfFrame();
        var planetState = CurrentPlanetStatus();
        if (planetState.Galaxy)
        {
            item.SetOn();
        }
        else
        {
            item.SetOff();
        }
    }
    private ToolbarItemBase ItemStarBG
    {
        get
        {
            // The click argument is cast to bool, so the switch must pass its new on/off state as
            // a bool or the cast throws.
            var ret = ToolbarItemFactory.Take<SpaceSwitchToolbarItem>().SetClickEvent((o) =>
            {
                switchStarBG((bool)o);
            }) as SpaceSwitchToolbarItem;
            StartCoroutine(nextFrameToInitSwitch(ret));
            return ret;
        }
    }
    /// <summary>
    /// Unlike the other items, this one is taken once in onInit and reused by the EnvAR and Model
    /// toolbars, so its DropList subscription is made only once.
    /// </summary>
    private LocationOptionsToolbarItem ItemLocationOptions { get; set; }
    private ToolbarItemBase[] ToolbarShowingCard
    {
        get
        {
            return new ToolbarItemBase[] {
                ItemBack,
                ItemAmend,
                ToolbarItemFactory.Take<NullToolbarItem>()
            };
        }
    }
    private ToolbarItemBase[] ToolbarShowingRegular
    {
        get
        {
            return new ToolbarItemBase[] {
                ItemBack,
                ItemAmend,
                ItemStarBG
            };
        }
    }
    private ToolbarItemBase[] ToolbarShowingImage
    {
        get
        {
            return new ToolbarItemBase[] {
                ItemBack,
                ToolbarItemFactory.Take<ResetToolbarItem>().SetClickEvent((o)=>{PlanetManager.Default.ResetDragableObject();}),
            };
        }
    }

    /// <summary>
    /// Reset calls placeEnvARPlanet directly with EventArgs.Empty, which toggles placement: a
    /// placed planet is lifted and the finder restarts, otherwise the planet is placed at a found
    /// anchor.
    /// </summary>
    private ToolbarItemBase[] ToolbarShowingEnvAR
    {
        get
        {
            return new ToolbarItemBase[] {
                ItemBack,
                ItemLocationOptions,
                ToolbarItemFactory.Take<ResetToolbarItem>().SetClickEvent((o)=>
                {
                    placeEnvARPlanet(mFinder, EventArgs.Empty);
                }),
            };
        }
    }

    private ToolbarItemBase[] ToolbarShowingModel
    {
        get
        {
            return new ToolbarItemBase[] {
                ItemBack,
                ItemLocationOptions,
                ItemStarBG
            };
        }
    }

    private ToolbarItemBase[] ToolbarScanning
    {
        get
        {
            // Help pushes this page onto the AR UI stack inside a transition, then opens the help
            // web view keyed by the current scan target.
            return new ToolbarItemBase[] {
                ItemBack,
                ToolbarItemFactory.Take<HelpToolbarItem>().SetClickEvent((o) =>
                {
                    UITransitionMask.Transition(() =>
                    {
                        BottomBarHelper.Default.PushArUI(this, null);

                        var data = new UIHelpWebView.PageData();

                        data.ProductKey = ScanViewController.Default.ScanTarget;
                        TTUIPage.ShowPage<UIHelpWebView>(data);
                    });
                })
            };
        }
    }

    private ToolbarItemBase[] ToolbarScanningImage
    {
        get
        {
            return new ToolbarItemBase[] {
                ItemBack,
                ToolbarItemFactory.Take<NullToolbarItem>()
            };
        }
    }

    /// <summary>
    /// Opening the location viewer (plain or animated) closes the planet info and, for model scans,
    /// the model mask; closing the viewer reopens both. The handlers are anonymous, so they are
    /// never removed, and each call to onInit adds another set.
    /// </summary>
    protected override void onInit()
    {
        LocationManager.Default.viewer.OnOpen += (sender, args) =>
        {
            PlanetInfo.Close();
            if (ScanViewController.Default.IsScanModel)
            {
                TTUIPage.ClosePage<UIShowModelMask>();
            }
        };
        LocationManager.Default.viewer.OnOpenAnim += (sender, args) =>
        {
            PlanetInfo.Close();
            if (ScanViewController.Default.IsScanModel)
            {
                TTUIPage.ClosePage<UIShowModelMask>();
            }
        };
        LocationManager.Default.viewer.OnClose += (sender, args) =>
        {
            PlanetInfo.Open();
            if (ScanViewController.Default.IsScanModel)
            {
                TTUIPage.ShowPage<UIShowModelMask>();
            }
        };
        ItemLocationOptions = ToolbarItemFactory.Take<LocationOptionsToolbarItem>() as LocationOptionsToolbarItem;
        ItemLocationOptions.DropList.OnSelect += this.DropList_OnSelect;
    }

    /// <summary>
    /// Maps the selected drop-list cell type to the matching location point. Any other cell type is
    /// ignored.
    /// </summary>
    private void DropList_OnSelect(TouchDropListItem item)
    {
        switch (item.CellType)
        {
            case TouchDropList.ItemType.TERRAIN:
                LocationManager.Default.SwitchLocationPoint(LocationManager.LocationType.Terrain);
                break;
            case TouchDropList.ItemType.SPACECRAFT:
                LocationManager.Default.SwitchLocationPoint(LocationManager.LocationType.Spacecraft);
                break;
            case TouchDropList.ItemType.ANIMATION:
                LocationManager.Default.SwitchLocationPoint(LocationManager.LocationType.Animation);
                break;
            case TouchDropList.ItemType.MODEL:
                LocationManager.Default.SwitchLocationPoint(LocationManager.LocationType.Model);
                break;
        }
    }

    protected override void onActive()
    {
        var planet = EntityService.Default.CurrentEntity.Value;

        // Mini and regular scans whose alignment is not finished for this planet are put into
        // amend mode. onScanning and onShowing then open the alignment view instead of the normal
        // masks.
        if (ScanViewController.Default.IsScanMini || ScanViewController.Default.IsScanRegular)
        {
            if (!AlignmentController.Default.IsFinish(planet.Id))
            {
                ScanViewController.Default.OnAmend = true;
            }
        }

        // Model scans keep their current location point; every other scan type resets the drop
        // list and returns to terrain.
        if (!ScanViewController.Default.IsScanModel)
        {
            ItemLocationOptions.DropList.Reset();
            LocationManager.Default.SwitchTerrain();
        }

        var planetData = ArDisplayObjectService.GetDataByKey(planet.PlanetKey);
        // An activity poster uses today's planet asset instead of the planet's default asset to
        // name the material.
        var matName = AssetsLoadManager2.Default.MaterialName(ScanViewController.Default.IsActivityPoster ? ActivityPosterService.Default.TodayPlanet : planetData.DefaultAssets());
        Material image = null;
        // If the asset is missing or its array is empty, image stays null and a null material is
        // passed on.
        if (AssetsLoadManager2.Default.TryGetAsset(planet.Id, matName, out var a) && a != null && a.Length > 0)
        {
            image = a[0] as Material;
        }
        PlanetManager.Default.SetImageMaterial(image);
        PlanetManager.Default.SetCenterPlanet(planetData.transform_id);
        // Seeds the galaxy choice from the cached status, so refreshPlanet starts from the
        // target's stored Galaxy flag.
        lastGalaxyState = CurrentPlanetStatus().Galaxy;

        // Paired with the unsubscribe in onWillHide so that repeated activations do not stack
        // handlers.
        BottomBarHelper.Default.OnSettingsClick += onSettingsClick;

        // mFinder is assigned only when an AnchorFinder object exists. Its two event subscriptions
        // here are removed in onWillHide, and the finder is started at once.
        var ins = GameObject.Find("AnchorFinder");
        if (ins != null)
        {
            mFinder = ins.GetComponent<EnvARComponent>();
            mFinder.OnSelectPosition += placeEnvARPlanet;
            mFinder.OnFoundStateChange += handleFinderStateChange;
            StartCoroutine(mFinder.StartFinder());
        }
    }

    /// <summary>
    /// Reverses onActive and the display changes: it hides alignment, restores the location point,
    /// hides the scan mask, detaches events, unplaces the finder, and returns the planet target to
    /// the origin with its drag and shadow reset.
    /// </summary>
    protected override void onWillHide()
    {
        AlignmentController.Default.Hide();
        LocationManager.Default.GoBack();
        hideScanMask();
        BottomBarHelper.Default.OnSettingsClick -= onSettingsClick;
        if (mFinder != null)
        {
            mFinder.Placed = false;
            mFinder.OnSelectPosition -= placeEnvARPlanet;
            mFinder.OnFoundStateChange -= handleFinderStateChange;
        }
        PlanetManager.Default.MovePlanetTarget(Vector3.zero);
        PlanetManager.Default.ResetDragableObject();
        PlanetManager.Default.ToggleEnvShadow(false);
        TTUIPage.ClosePage<UIShowModelMask>();
    }

    private void onSettingsClick()
    {
        BottomBarHelper.Default.PushArUI(this, null);
    }

    protected override void onScanning()
    {
        // Amend mode takes precedence and returns before any mask or toolbar change.
        if (ScanViewController.Default.OnAmend)
        {
            showAmendView();
            return;
        }
        if (UIGameDialog.IsShowing)
        {
            TTUIPage.ClosePage<UIGameDialog>();
        }
        // For model scans, the model mask used while showing is closed before the scanning mask is
        // shown.
        if (ScanViewController.Default.IsScanModel)
        {
            TTUIPage.ClosePage<UIShowModelMask>();
        }
        showScanMask();
        refreshScanningToolbar();
    }

    protected override void onShowing()
    {
        if (ScanViewController.Default.OnAmend)
        {
            showAmendView();
            return;
        }
        // In model scans, the planet info is hidden and the model mask covers the view while
        // showing.
        if (ScanViewController.Default.IsScanModel)
        {
            PlanetInfo.gameObject.SetActive(false);
            TTUIPage.ShowPage<UIShowModelMask>();
        }
        hideScanMask();
        refreshShowToolbar();
    }

    public override void RefreshScanState()
    {
        base.RefreshScanState();
        refreshPlanet();
    }

    /// <summary>
    /// Both env masks are closed first, so at most one is visible afterwards. With forceClose, or
    /// once the planet is placed, both stay closed; otherwise Found selects the found mask and not
    /// Found selects the finding mask.
    /// </summary>
    void refreshEnvMask(bool forceClose = false)
    {
        TTUIPage.ClosePage<UIScanEnvFoundMask>();
        TTUIPage.ClosePage<UIScanEnvFindingMask>();
        if (!forceClose && !mFinder.Placed)
        {
            if (mFinder.Found)
            {
                TTUIPage.ShowPage<UIScanEnvFoundMask>();
            }
            else
            {
                TTUIPage.ShowPage<UIScanEnvFindingMask>();
            }
        }
    }

    /// <summary>
    /// Caches one status per scan target. The first lookup for a target fetches it from
    /// ArDisplayStatusService and later lookups return the stored entry, since nothing here removes
    /// entries.
    /// </summary>
    Dictionary<string, PlanetManager.Status> arStatus = new Dictionary<string, PlanetManager.Status>();
    public PlanetManager.Status CurrentPlanetStatus()
    {
        var ret = PlanetManager.StateHideAll;
        var g = ScanViewController.Default.ScanTarget;

        if (!arStatus.TryGetValue(g, out ret))
        {
            ret = ArDisplayStatusService.StatusByKey(g);
            arStatus.Add(g, ret);
        }
        return ret;
    }

    /// <summary>
    /// Remembers the last galaxy background choice so refreshPlanet can reapply it; it is set in
    /// onActive and switchStarBG.
    /// </summary>
    bool lastGalaxyState = false;
    private void refreshPlanet()
    {
        // Background and NotFind hide everything. Showing applies the cached status unless amend
        // mode is on, and any other state, such as Scanning, leaves the planet as it is.
        switch (ScanViewController.Default.State)
        {
            case ScanViewController.ViewState.Background:
            case ScanViewController.ViewState.NotFind:
                PlanetManager.Default.ChangeStatus(PlanetManager.StateHideAll);
                break;
            case ScanViewController.ViewState.Showing:
                if (!ScanViewController.Default.OnAmend)
                {
                    var status = CurrentPlanetStatus();
                    // Example: the user turns the galaxy on, then the state goes Scanning and back
                    // to Showing; lastGalaxyState is true, so ShowGalaxy is applied before
                    // ChangeStatus.
                    if (lastGalaxyState)
                    {
                        status.ShowGalaxy();
                    }

                    PlanetManager.Default.ChangeStatus(status);
                }
                break;
        }
    }

    private void showScanMask()
    {
        // Card, mini and regular scans share the card mask; the first matching flag decides which
        // mask is shown.
        if (ScanViewController.Default.IsScanCard || ScanViewController.Default.IsScanMini || ScanViewController.Default.IsScanRegular)
        {
            TTUIPage.ShowPage<UIScanCardMask>();
        }
        else if (ScanViewController.Default.IsScanModel)
        {
            TTUIPage.ShowPage<UIScanModelMask>();
        }
        else if (ScanViewController.Default.IsScanImage)
        {
            TTUIPage.ShowPage<UIScanImageMask>();
        }
        else if (ScanViewController.Default.IsEnvAR)
        {
            refreshEnvMask();
        }
    }

    private void hideScanMask()
    {
        if (ScanViewController.Default.IsScanCard || ScanViewController.Default.IsScanMini || ScanViewController.Default.IsScanRegular)
        {
            TTUIPage.ClosePage<UIScanCardMask>();
        }
        else if (ScanViewController.Default.IsScanModel)
        {
            TTUIPage.ClosePage<UIScanModelMask>();
        }
        else if (ScanViewController.Default.IsScanImage)
        {
            TTUIPage.ClosePage<UIScanImageMask>();
        }
        else if (ScanViewController.Default.IsEnvAR)
        {
            // Env AR has two possible masks, so hiding goes through refreshEnvMask with forceClose
            // to close both.
            refreshEnvMask(true);
        }
    }

    private void refreshScanningToolbar()
    {
        // Image, env AR and activity poster scans get a back-only toolbar; all other scan types
        // also get the help button.
        if (ScanViewController.Default.IsScanImage || ScanViewController.Default.IsEnvAR || ScanViewController.Default.IsActivityPoster)
        {
            ToolbarService.Show(ToolbarScanningImage, Toolbar3.Style.NoText);
        }
        else
        {
            ToolbarService.Show(ToolbarScanning, Toolbar3.Style.NoText);
        }
    }

    private void refreshShowToolbar()
    {
        ToolbarItemBase[] items = null;
        // The first matching flag wins. Activity posters reuse the image toolbar, and card and
        // mini scans share the card toolbar, which has an empty slot where regular scans have the
        // galaxy switch. If no flag matches, items stays null and null is passed to Show.
        if (ScanViewController.Default.IsScanImage)
        {
            items = ToolbarShowingImage;
        }
        else if (ScanViewController.Default.IsEnvAR)
        {
            items = ToolbarShowingEnvAR;
        }
        else if (ScanViewController.Default.IsScanCard || ScanViewController.Default.IsScanMini)
        {
            items = ToolbarShowingCard;
        }
        else if (ScanViewController.Default.IsScanModel)
        {
            items = ToolbarShowingModel;
        }
        else if (ScanViewController.Default.IsScanRegular)
        {
            items = ToolbarShowingRegular;
        }
        else if (ScanViewController.Default.IsActivityPoster)
        {
            items = ToolbarShowingImage;
        }
        ToolbarService.Show(items, Toolbar3.Style.NoText);
    }

    private void showAmendView()
    {
        // State is read before OnAmend is set. The scan line and card mask are shown only when
        // amend starts during scanning.
        var isScanning = ScanViewController.Default.State == ScanViewController.ViewState.Scanning;
        ScanViewController.Default.OnAmend = true;

        PlanetInfo.gameObject.SetActive(false);
        ScanLine.SetActive(isScanning);
        if (isScanning)
        {
            TTUIPage.ShowPage<UIScanCardMask>();
        }
        else
        {
            TTUIPage.ClosePage<UIScanCardMask>();
        }
        // Each call adds one OnClose subscription before showing the alignment for the current
        // entity; each close removes one in hideAmendView.
        AlignmentController.Default.OnClose += hideAmendView;
        AlignmentController.Default.Show(EntityService.Default.CurrentEntity.Value.Id);
    }

    private void hideAmendView()
    {
        // Unsubscribes first, then clears amend mode and recomputes the scan state before reading
        // it. The toolbar therefore matches the state after alignment; for example, a scan still
        // in Scanning gets the scanning toolbar.
        AlignmentController.Default.OnClose -= hideAmendView;
        ScanViewController.Default.OnAmend = false;

        ScanViewController.Default.UpdateScanState();
        var isScanning = ScanViewController.Default.State == ScanViewController.ViewState.Scanning;

        if (isScanning)
        {
            refreshScanningToolbar();
        }
        else
        {
            refreshShowToolbar();
        }
    }

    /// <summary>
    /// 切换星空图背景
    /// </summary>
    void switchStarBG()
    {
        // Flips the cached Galaxy flag of the current target.
        var status = CurrentPlanetStatus();
        switchStarBG(!status.Galaxy);
    }
    /// <summary>
    /// 切换星空图背景
    /// </summary>
    /// <param name="on">是否开启星空图后景</param>
    void switchStarBG(bool on)
    {
        // Applies the new flag through PlanetManager and records it in lastGalaxyState so that
        // later calls to refreshPlanet keep it.
        var status = CurrentPlanetStatus();
        status.Galaxy = on;
        PlanetManager.Default.ChangeStatus(status);
        lastGalaxyState = status.Galaxy;
    }

    /// <summary>
    /// Placement toggle driven by finder selection and the env AR reset button. When the planet is
    /// placed, it is lifted, the shadow is turned off and the finder restarts.
    /// </summary>
    void placeEnvARPlanet(object sender, EventArgs e)
    {
        if (mFinder == null)
        {
            return;
        }
        if (mFinder.Placed)
        {
            mFinder.Placed = false;
            PlanetManager.Default.ToggleEnvShadow(false);
            StartCoroutine(mFinder.StartFinder());
        }
        else
        {
            // The planet is placed only when the anchor status is Found: the target moves to the
            // anchor position, the shadow turns on and the finder stops. Any other status leaves
            // everything unchanged.
            var x = mFinder.GetAnchor();
            if (x.Status == AnchorFinderStatus.Found)
            {
                PlanetManager.Default.MovePlanetTarget(x.Position);
                PlanetManager.Default.ToggleEnvShadow(true);
                mFinder.Placed = true;
                StartCoroutine(mFinder.StopFinder());
            }
        }
    }

    /// <summary>
    /// A change in the finder's found state re-evaluates which env mask is shown.
    /// </summary>
    void handleFinderStateChange(object sender, EventArgs e)
    {
        refreshEnvMask();
    }

    /// <summary>
    /// Set in onActive from the AnchorFinder object; placeEnvARPlanet and onWillHide check it for
    /// null before use.
    /// </summary>
    EnvARComponent mFinder;
}
