using System.Collections;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;

/// <summary>
/// Home page: the user's globes and cards in a swipe list (SelectTargetTableViewController on the
/// view), over the bottom bar that leads to the shop and the settings. A row opens the scan of its
/// entity (a poster row its poster page first), the "new" row opens the QR scan to bind a product,
/// and a row's delete item unbinds it.
/// </summary>
public class UISelectTarget3 : TTUIPage
{
    /// <summary>
    /// The page last made; the list reaches the page's steps through it.
    /// </summary>
    public static UISelectTarget3 Default { get; private set; }


    public UISelectTarget3() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui3/UISelectTarget3";
        Default = this;
    }

    public override void Awake(GameObject go)
    {
    }

    public override void Refresh()
    {
    }

    /// <summary>
    /// Showing the home page clears the marker data sets of the last scan, closes the toolbar of
    /// the page before and shows the bottom bar.
    /// </summary>
    public override void Active()
    {
        base.Active();
        UmengBridge.BeginPageView("UISelectTarget3");
        if (ARManager.Instance != null)
        {
            ARManager.Instance.DestroyAllMarkerDataSet();
        }
        ToolbarService.Close();
        ShowPage<UIBottomBar>();
    }

    public override void WillHide()
    {
        base.WillHide();
        UmengBridge.EndPageView("UISelectTarget3");
    }

    /// <summary>
    /// Binding needs a signed-in app; without a token only an error is shown.
    /// </summary>
    public void gotoQRCodeView()
    {
        if (OpenIdService.Default.TokenState != ServiceState.Succeed)
        {
            MessageService2.Error(TextService.TxtById(67), TextService.TxtById(69));
            return;
        }

        UITransitionMask.Transition(() =>
        {
            ScanViewController.Default.ShowScanQRCodeView();
        });
    }

    /// <summary>
    /// An image entry (the moon and Cassini posters) opens its poster page, which saves the poster
    /// or goes on to its scan; every other entry goes to its scan.
    /// </summary>
    public void gotoNext(PlanetEntity planet)
    {
        if (planet != null && PlanetKeys.IsImage(planet.PlanetKey))
        {
            UITransitionMask.Transition(() => ShowPage<UISaveImage>(planet));
            return;
        }
        StartCoroutine(gotoNextAsync(planet));
    }

    /// <summary>
    /// Opens the camera, then ProductListHelper.GoToScan makes the entity the current one, loads
    /// the scene objects of its bundle and changes to its scan view behind the transition mask.
    /// </summary>
    private IEnumerator gotoNextAsync(PlanetEntity planet)
    {
        if (planet == null)
        {
            yield break;
        }
        yield return CameraManager.Instance.OpenCameraDevice();
        yield return ProductListHelper.GoToScan(planet);
    }

    /// <summary>
    /// Asks first; on yes the product is unbound from this device and its local data deleted.
    /// </summary>
    public void unbind(PlanetEntity planet)
    {
        MessageService2.Confirm(TextService.TxtById(60), string.Empty, () =>
        {
            StartCoroutine(unbindAsync(planet));
        });
    }

    /// <summary>
    /// The progress page is up while the server unbinds; the local data is deleted only after the
    /// unbind succeeded (the service logs a failure). The list reloads when the service has
    /// fetched the products again.
    /// </summary>
    private IEnumerator unbindAsync(PlanetEntity planet)
    {
        TTUIPage.ShowPage<UIProgress>();
        yield return PlanetService.Default.UnCombine(planet.Id);
        if (PlanetService.Default.UnCombineState == ServiceState.Succeed)
        {
            yield return EntityService.Default.DeletaEntity(planet);
        }
        TTUIPage.ClosePage<UIProgress>();
    }
}
