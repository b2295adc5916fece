/*
 * Runs a QR scanner page that binds a scanned entity id to the user. Scanner results come in
 * through an observable on the main thread. The id is taken from the code text by a regex; the
 * scanner is then stopped and a bind coroutine asks the planet service to combine that id.
 * Depending on the result, the page shows an error dialog offering a rescan, or waits for the
 * planets to load, saves the matching entity as the selection and returns to the home page.
 */
using UnityEngine;
using System.Collections;
using ZXing;
using ZXing.QrCode;
using System.Collections.Generic;
using System;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using System.Text.RegularExpressions;
using UniRx;

public class UIQRCodeView : TTUIPage
{
    private GameObject ScannerObj;

    private QRScanner Scanner;

    public UIQRCodeView() :
        base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui3/UIScanQRCode3";
    }

	/// <summary>
	/// Greedy (.*) makes group 2 the word characters after the last "id=". For example,
	/// "pid=7&amp;id=ab_12&amp;x=1" gives "ab_12", because \w stops at the ampersand.
	/// </summary>
	private Regex IdRegex = new Regex ("(.*)?id=(\\w+)");

    public override void Awake(GameObject go)
    {
        ScannerObj = TransformHelpers.FindNest(go.transform, "QRScanner").gameObject;
        Scanner = ScannerObj.GetComponent<QRScanner>();
        // Results are moved to the main thread before GotQRCode touches the scanner and the UI.
        Scanner.Result.ObserveOnMainThread().Subscribe(GotQRCode);
    }

    public override FillStruct FillColor()
    {
        FillStruct f = new FillStruct();
        f.top = new Color32(15, 15, 15, 255);
        f.bottom = new Color32(15, 15, 15, 255);
        return f;
    }

    /// <summary>
    /// Each refresh rebuilds the toolbar and restarts the scanner.
    /// </summary>
    public override void Refresh()
    {
        scannerStart();
    }

    public override void Active()
    {
        base.Active();

        UmengBridge.BeginPageView("UIQRCodeView");

        // event for last setting..
        BottomBarHelper.Default.OnSettingsClick += onSettingsClick;

    }

    public override void Hide()
    {
        base.Hide();
        scannerStop();
    }

    public override void WillHide()
    {
        base.WillHide();
        UmengBridge.EndPageView("UIQRCodeView");

        // remove last setting event..
        BottomBarHelper.Default.OnSettingsClick -= onSettingsClick;
    }

    private void onSettingsClick()
    {
        BottomBarHelper.Default.PushArUI(this);
    }

    private void scannerStart()
    {
        ToolbarService.Show(new ToolbarItemBase[] {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(delegate{
                UITransitionMask.Transition (delegate {
                    backToHomePage();
                });
            }),
            ToolbarItemFactory.Take<NullToolbarItem>(),
        }, Toolbar3.Style.NoText);

        ScannerObj.SetActive(true);
        Scanner.Begin();
    }

    private void scannerStop()
    {
        ScannerObj.SetActive(false);
        Scanner.End();
    }

    private void GotQRCode(string code)
    {
        Debug.Log("QR---------:" + code);

		var match = IdRegex.Match (code);
		// Codes without an id leave the scanner running. A match stops the scanner, and the bind
		// coroutine then runs on the main-thread dispatcher rather than on this page.
		if (match.Success) {
            var id = match.Groups[2].Value;
			scannerStop ();
            UnityMainThreadDispatcher.Instance().StartCoroutine(BindEntity(id));
		}

	}

    /// <summary>
    /// Both error dialogs offer a retry that restarts the scanner, or a return home; they differ
    /// only in the message text id.
    /// </summary>
    void showError()
    {
        MessageService2.Error(TextService.TxtById(63),
            TextService.TxtById(64),
            () =>
            {
                scannerStart();
            },
            () =>
            {
                backToHomePage();
            },
            TextService.TxtById(66));
    }
    void showErrorLimit()
    {
        MessageService2.Error(TextService.TxtById(63),
            TextService.TxtById(65),
            () =>
            {
                scannerStart();
            },
            () =>
            {
                backToHomePage();
            },
            TextService.TxtById(66));
    }

    /// <summary>
    /// The combine state decides the path: Limit and Failed show their dialogs. Any other state
    /// waits behind UIProgress until planet loading ends, then looks the id up in MyPlanets. A
    /// found entity is saved as the selection before returning home; an empty list or a missing id
    /// shows the generic error.
    /// </summary>
    IEnumerator BindEntity(string id)
    {
        yield return PlanetService.Default.Combine(id);

        if (PlanetService.Default.CombineState == ServiceState.Limit)
        {
            showErrorLimit();
        }
        else if (PlanetService.Default.CombineState == ServiceState.Failed)
        {
            showError();
        }
        else
        {
            ShowPage<UIProgress>();

            yield return new WaitUntil(() =>
            {
                return !PlanetService.Default.IsOnLoading;
            });

            ClosePage<UIProgress>();

            var planets = PlanetService.Default.MyPlanets;
            if (planets != null && planets.Count > 0)
            {
                var entity = planets.Find((PlanetEntity planet) =>
                {
                    return planet.Id == id;
                });
                if (entity == null)
                {
                    showError();
                }
                else
                {
                    SelectRecordService.Default.Save(entity);

                    UITransitionMask.Transition(delegate
                    {
                        backToHomePage();
                    });
                }
            }
            else
            {
                showError();
            }
        }
    }

    void backToHomePage()
    {
        ToolbarService.Close();
        ShowPage<UISelectTarget3>();
    }
}
