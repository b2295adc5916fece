/*
 * Abstract base for the AR scan pages: it loads one shared prefab, holds the planet info panel and
 * the scanning line, and switches between a scanning view and a planet view. Subclasses supply the
 * hooks that the base calls from Awake, Active, WillHide, ShowScanningView and ShowPlanetView.
 * Activating and hiding also notify the shared scan controller and start or end page-view tracking
 * keyed by the scan target. The info panel text comes from the activity poster service when the
 * target is an activity poster, and otherwise from the target's display data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public abstract class UIScanViewBase : TTUIPage
{

    private GameObject _planetInfo;
    private GameObject _scanLine;

    public UIScanViewBase()
        : base(
            UIType.Normal,
            UIMode.HideOther,
            UICollider.Normal,
            UIFillMode.TopAndBottom
            )
    {
        uiPath = "ui2/UIScanView2";
    }

    protected PlanetInfo PlanetInfo
    {
        get
        {
            // Looks up the component on every access instead of caching it.
            return _planetInfo.GetComponent<PlanetInfo>();
        }
    }

    protected GameObject ScanLine
    {
        get { return _scanLine; }
    }

    public override FillStruct FillColor()
    {
        return new FillStruct
        {
            top = new Color32(15, 15, 15, 255),
            bottom = new Color32(15, 15, 15, 255)
        };
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        _planetInfo = go.transform.FindNest("PlanetInfo").gameObject;
        _scanLine = go.transform.FindNest("UIScaning").gameObject;
        // The scan line starts hidden; onInit runs last so that subclasses see both fields already
        // set.
        this._scanLine.SetActive(false);
        this.onInit();
    }


    /// <summary>
    /// Shared back action for every subclass toolbar: a transition into the target-selection page.
    /// </summary>
    protected static System.Action showSelect = () =>
    {
        UITransitionMask.Transition(() =>
        {
            TTUIPage.ShowPage<UISelectTarget3>();
        });
    };
    private void fillText()
    {
        var data = ArDisplayObjectService.GetDataByKey(ScanViewController.Default.ScanTarget);
        var txtTitle = _planetInfo.transform.FindNest("TxtTitle").GetComponent<UnityEngine.UI.Text>();
        var txtInfo = _planetInfo.transform.FindNest("TxtInfo").GetComponent<UnityEngine.UI.Text>();
        txtTitle.text = ScanViewController.Default.IsActivityPoster ? ActivityPosterService.Default.PlanetTitle : data.product_name;
        txtInfo.text = ScanViewController.Default.IsActivityPoster ? ActivityPosterService.Default.PlanetInfo : PlanetDescriptionService.DescriptionByNameId(data.product_id);
    }
    public override void Refresh()
    {
        fillText();
        // If the app token check fails, the page still shows, with an error message using text ids
        // 67 and 68.
        if (!DordeZo.Services.OpenIdService.Default.CheckAppToken())
        {
            DordeZo.MessageService2.Error(
            TextService.TxtById(67),
            TextService.TxtById(68)
            );
        }
    }

    public override void Active()
    {
        base.Active();
        // Resets the center planet before the subclass hook and the controller's activation run.
        PlanetManager.Default.SetCenterPlanet(-1);
        onActive();

        var scan = ScanViewController.Default;
        scan.OnActive();
        // The page name is the fixed prefix plus the scan target, matching the end call in
        // WillHide, so each target is tracked separately.
        UmengBridge.BeginPageView("UIScanView2" + ScanViewController.Default.ScanTarget);
    }

    public override void WillHide()
    {
        base.WillHide();
        onWillHide();
        var scan = ScanViewController.Default;
        scan.OnHide();
        UmengBridge.EndPageView("UIScanView2" + ScanViewController.Default.ScanTarget);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void ShowScanningView()
    {
        // The two views exclude each other: each one sets the info panel and the scan line to
        // opposite states, then calls its subclass hook.
        _planetInfo.SetActive(false);
        _scanLine.SetActive(true);
        onScanning();
    }

    public void ShowPlanetView()
    {
        _planetInfo.SetActive(true);
        _scanLine.SetActive(false);
        onShowing();
    }

    /// <summary>
    /// Does nothing by default; subclasses override it to match scene objects to the controller's
    /// state.
    /// </summary>
    public virtual void RefreshScanState()
    {

    }

    protected abstract void onInit();
    protected abstract void onActive();
    protected abstract void onWillHide();
    protected abstract void onScanning();
    protected abstract void onShowing();
}
