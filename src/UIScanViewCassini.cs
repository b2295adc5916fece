/*
 * Scan page for the Cassini target. On activation it enables the Cassini model, subscribes to the
 * settings button and, if an object named AnchorFinder exists, starts environment anchor finding
 * and listens for position and found-state events; onWillHide undoes each of these. Scanning shows
 * the image mask for image targets and rolls the model out, while showing rolls it in and offers a
 * reset item in environment AR or a help item otherwise. Placement works as a toggle, and the
 * finder's state decides which environment mask page is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UIScanViewCassini : UIScanViewBase
{

    /// <summary>
    /// Per-target cache of display status, filled from the status service on the first lookup of a
    /// key and never cleared.
    /// </summary>
    private Dictionary<string, PlanetManager.Status> arStatus = new Dictionary<string, PlanetManager.Status>();

    public UIScanViewCassini() : base()
    {
    }

    protected override void onInit()
    {

    }

    protected override void onActive()
    {

        CassiniManager.Default.EnableCassini();
        BottomBarHelper.Default.OnSettingsClick += onSettingsClick;
        var finder = GameObject.Find("AnchorFinder");
        // Without an AnchorFinder object, mFinder stays null and every environment step is
        // skipped.
        if (finder != null)
        {
            mFinder = finder.GetComponent<EnvARComponent>();
            mFinder.OnSelectPosition += placeEnvARCassini;
            mFinder.OnFoundStateChange += handleFinderStateChange;
            StartCoroutine(mFinder.StartFinder());
        }
    }

    protected override void onScanning()
    {
        if (ScanViewController.Default.IsScanImage)
        {
            TTUIPage.ShowPage<UIScanImageMask>();
        }


        ToolbarService.Show(new ToolbarItemBase[] {
                ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent((object o) => showSelect()),
                ToolbarItemFactory.Take<NullToolbarItem>(),
            }, Toolbar3.Style.NoText);
        CassiniManager.Default.RollOut();
    }

    protected override void onShowing()
    {
        TTUIPage.ClosePage<UIScanImageMask>();

        ToolbarService.Show(new ToolbarItemBase[] {
                ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent((object o) => showSelect()),
                ScanViewController.Default.IsEnvAR ? ItemRefresh : ItemHelp,
            }, Toolbar3.Style.NoText);
        CassiniManager.Default.RollIn();
    }

    protected override void onWillHide()
    {
        TTUIPage.ClosePage<UIScanImageMask>();
        CassiniManager.Default.DisableCassini();
        BottomBarHelper.Default.OnSettingsClick -= onSettingsClick;
        // Moves the model back to the origin before the finder is released.
        CassiniManager.Default.MoveCassini(new Vector3(0, 0, 0));
        if (mFinder != null)
        {
            // forceClose closes both environment masks whatever the finder's state, before the
            // handlers are removed.
            refreshEnvMask(true);
            mFinder.Placed = false;
            mFinder.OnSelectPosition -= placeEnvARCassini;
            mFinder.OnFoundStateChange -= handleFinderStateChange;
            StartCoroutine(mFinder.StopFinder());
        }
    }

    private void onSettingsClick()
    {
        BottomBarHelper.Default.PushArUI(this);
    }

    public override void RefreshScanState()
    {
        base.RefreshScanState();
        refreshPlanet();
        if (mFinder != null)
        {
            refreshEnvMask();
        }

    }

    public PlanetManager.Status CurrentPlanetStatus()
    {
        PlanetManager.Status state = PlanetManager.StateHideAll;
        string key = ScanViewController.Default.ScanTarget;
        // On a miss the service result replaces the initial value and is stored; on a hit the
        // stored value is returned.
        if (!arStatus.TryGetValue(key, out state))
        {
            state = ArDisplayStatusService.StatusByKey(key);
            arStatus.Add(key, state);
        }
        return state;
    }
    private void refreshPlanet()
    {
        // Background and Idle hide every planet, Showing applies the target's cached status, and
        // any other state leaves the planets unchanged.
        switch (ScanViewController.Default.State)
        {
            case ScanViewController.ViewState.Background:
            case ScanViewController.ViewState.Idle:
                PlanetManager.Default.ChangeStatus(PlanetManager.StateHideAll);
                break;
            case ScanViewController.ViewState.Showing:
                PlanetManager.Default.ChangeStatus(CurrentPlanetStatus());
                break;
        }
    }

    private ToolbarItemBase ItemRefresh
    {
        get
        {
            // Reset reuses the placement handler: a press while placed restarts finding, and a
            // press otherwise tries to place at the current anchor.
            return ToolbarItemFactory.Take<ResetToolbarItem>().SetClickEvent((object o) =>
            {
                placeEnvARCassini(mFinder, System.EventArgs.Empty);
            });
        }
    }
    private ToolbarItemBase ItemHelp
    {
        get
        {
            return ToolbarItemFactory.Take<HelpToolbarItem>().SetClickEvent((object o) =>
            {
                // Pushes this page onto the AR UI stack, then opens the help web view for the
                // current target.
                UITransitionMask.Transition(() =>
                {
                    BottomBarHelper.Default.PushArUI(this);
                    var pageData = new UIHelpWebView.PageData();
                    pageData.ProductKey = ScanViewController.Default.ScanTarget;
                    TTUIPage.ShowPage<UIHelpWebView>(pageData);
                });
            });
        }
    }

    private EnvARComponent mFinder;
    /// <summary>
    /// Also the finder's OnSelectPosition handler; when the anchor has not been found, nothing
    /// happens.
    /// </summary>
    private void placeEnvARCassini(object sender, System.EventArgs e)
    {
        if (mFinder == null)
        {
            return;
        }
        if (mFinder.Placed)
        {
            mFinder.Placed = false;
            StartCoroutine(mFinder.StartFinder());
        }
        else
        {
            var result = mFinder.GetAnchor();
            if (result.Status == AnchorFinderStatus.Found)
            {
                // Cassini is placed 60 units above the found anchor position.
                CassiniManager.Default.MoveCassini(result.Position + new Vector3(0, 60, 0));
                mFinder.Placed = true;
                StartCoroutine(mFinder.StopFinder());
            }
        }
    }

    private void handleFinderStateChange(object sender, System.EventArgs e) { refreshEnvMask(); }
    /// <summary>
    /// Closes both masks first, then opens at most one: found but not placed shows the found mask,
    /// still searching shows the finding mask, and placed or forced shows neither. mFinder must be
    /// non-null.
    /// </summary>
    private void refreshEnvMask(bool forceClose = false)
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
}
