/*
 * Lazily created singleton that tracks which AR target is being scanned and which registered page
 * displays it. ShowScanStarView queues a coroutine on the main thread that looks up the planet's
 * display data, starts the matching AR mode and marker, and then calls ShowScanView. ShowScanView
 * picks the page registered under the data's scene bundle name. UpdateScanState derives Scanning
 * or Showing from ARManager's tracking result and asks the current view to redraw, while OnHide
 * and OnActive move into and out of Background. Pages must call RegisterScanView before they are
 * shown, and the help-button tips work only after RegistShineHelp.
 */
using DordeZo.Model;
using DordeZo.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScanViewController
{
	private static ScanViewController _instance;
	private UIScanViewBase _view;
    private Action<float> playTips;
    private  Action stopTips;

    public enum ViewState
    {
        Scanning,
        Showing,
        Background,
        Idle,
        NotFind,
    }

    /// <summary>
    /// This public field backs ScanTarget, and every IsScan and IsEnvAR flag classifies it through
    /// PlanetKeys.
    /// </summary>
    public string _scanTarget = string.Empty;
    /// <summary>
    /// The controller starts in Background, so the first OnActive call moves it to Scanning.
    /// </summary>
    private ViewState _state = ViewState.Background;
    /// <summary>
    /// Keyed by page name, and the first registration for a name wins because RegisterScanView
    /// ignores duplicate keys.
    /// </summary>
    Dictionary<string, UIScanViewBase> scanViewDict = new Dictionary<string, UIScanViewBase>();


    private ScanViewController()
    {
        init();
    }

    public static ScanViewController Default
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ScanViewController();
            }
            return _instance;
        }
    }

    public UIScanViewBase View
    {
        get
        {
            return _view;
        }
    }

    public ViewState State
    {
        get
        {
            return _state;
        }
    }

    public string ScanTarget
    {
        get { return _scanTarget; }
    }

    public bool IsScanImage
    {
        get { return PlanetKeys.IsImage(ScanTarget); }
    }

    public bool IsScanCard
    {
        get { return PlanetKeys.IsCard(ScanTarget); }
    }

    public bool IsScanModel
    {
        get { return PlanetKeys.IsModel(ScanTarget); }
    }

    public bool IsScanMini
    {
        get { return PlanetKeys.IsMini(ScanTarget); }
    }

    public bool IsScanRegular
    {
        get { return PlanetKeys.IsRegular(ScanTarget); }
    }

    public bool IsEnvAR
    {
        get { return PlanetKeys.IsEnvAR(ScanTarget); }
    }

    public bool IsActivityPoster
    {
        get { return PlanetKeys.IsActivityPoster(ScanTarget); }
    }

    public bool OnAmend { get; set; }

	public bool IsNew { get; set; }

	private void init()
    {

    }

    /// <summary>
    /// The coroutine is queued through the dispatcher so this method can be called from any thread,
    /// and it runs on the dispatcher's object because this class is not a MonoBehaviour.
    /// </summary>
    public void ShowScanStarView(PlanetEntity planet, bool isNew = false)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            UnityMainThreadDispatcher.Instance().StartCoroutine(DoShowScanStarView(planet, isNew));
        });
    }

    public IEnumerator DoShowScanStarView(PlanetEntity planet, bool isNew = false)
    {
        IsNew = isNew;
        var key = planet.PlanetKey;
        var arData = ArDisplayObjectService.GetDataByKey(key);
        var objectType = arData.type;

        switch(objectType)
        {
            case ArDisplayObjectData.ObjectType.Card:
            case ArDisplayObjectData.ObjectType.Mini:
            case ArDisplayObjectData.ObjectType.Regular:
                // Card, Mini and Regular share one path: start Vuforia, then bind the planet id to
                // the data's marker as a card marker.
                yield return ARManager.Instance.StartAR(ARType.Vuforia);
                ARManager.Instance.UpdateCardMarkerById(planet.Id, arData.marker);
                break;
            case ArDisplayObjectData.ObjectType.ActivityPoster:
                yield return ARManager.Instance.StartAR(ARType.Vuforia);
                // The marker name gets today's planet as a prefix, so today's planet "A" and
                // marker "m" give "A_m".
                ARManager.Instance.UpdateCardMarkerById(planet.Id,  $"{ActivityPosterService.Default.TodayPlanet}_{arData.marker}");
                break;
            case ArDisplayObjectData.ObjectType.Model:
                yield return ARManager.Instance.StartAR(ARType.Vuforia);
                ARManager.Instance.UpdateModelMarkerById(planet.Id, arData.marker);
                break;
            case ArDisplayObjectData.ObjectType.Image:
                yield return ARManager.Instance.StartAR(ARType.Vuforia);
                ARManager.Instance.UpdateMarker(arData.marker);
                // Image scans also record the planet id as the selected image.
                SelectRecordService.Default.SaveSelectImage(planet.Id);
                break;
            case ArDisplayObjectData.ObjectType.EnvAR:
                // Environment AR starts without binding any marker.
                yield return ARManager.Instance.StartAR(ARType.EnvAR);
                break;
        }


        

        // This line is reached for every object type, including types the switch does not handle,
        // which start no AR at all.
        ShowScanView(key, arData.scene_bundle);
    }

	public void ShowScanView(string target, string page)
    {
        _scanTarget = target;
		// The dictionary indexer throws KeyNotFoundException when no view was registered under
		// this page name.
		_view = scanViewDict[page];
		TTUIPage.ShowPage (page, _view);
        UpdateScanState();
    }

    public void ShowScanQRCodeView()
    {
        CameraManager.Instance.StopCameraDevice();
        TTUIPage.ShowPage<UIQRCodeView>();
    }

	public void RegisterScanView(string k, UIScanViewBase v)
    {
		if (scanViewDict.ContainsKey (k))
			return;
		scanViewDict[k] = v;
    }

	public void UpdateScanState()
    {
        // A null tracking result leaves the state at Scanning.
        TrackingResultInfo info = ARManager.Instance.TrackingResult.Value;

        _state = ViewState.Scanning;

        // Any tracking state other than TOS_Lost counts as Showing.
        if (info != null && info.mCurTrackingObjState != TrackingResultInfo.TrackingObjectState.TOS_Lost)
        {
            _state = ViewState.Showing;
        }
        
        refreshScanView();

        if (this._view != null)
        {
           
			// RefreshScanState runs even when refreshScanView skipped an inactive view.
			_view.RefreshScanState ();
        }
    }

    void refreshScanView()
    {
        if (_view == null || !_view.isActive()) return;

        // Background, Idle and NotFind draw nothing here.
        switch (_state)
        {
            case ViewState.Scanning:
                _view.ShowScanningView();
                break;
            case ViewState.Showing:
                _view.ShowPlanetView();
                break;
        }
    }

    public void OnActive()
    {
        if (_state == ViewState.Background)
        {
            _state = ViewState.Scanning;
        }
        // UpdateScanState recomputes the state anyway, so the reset above matters only to code
        // that reads State in between.
        UpdateScanState();
    }

    public void OnHide()
    {
        // Hiding only marks the state and does not redraw the view.
        _state = ViewState.Background;
    }

    public void ShineHelpButton(float waitForSeconds = 0)
    {
        // Without registered handlers, both shine calls do nothing.
        if(this.playTips == null)
        {
            return;
        }
        this.playTips(waitForSeconds);
    }
    public void StopShineHelpButton()
    {
        if (this.stopTips == null)
        {
            return;
        }
        this.stopTips();
    }
    /// <summary>
    /// Only one pair of handlers is held, so a new registration replaces the previous pair.
    /// </summary>
    public void RegistShineHelp(Action<float> play, Action stop)
    {
        this.playTips = play;
        this.stopTips = stop;
    }
    public void UnregistShineHelp()
    {
        this.playTips = null;
        this.stopTips = null;
    }
    
}
