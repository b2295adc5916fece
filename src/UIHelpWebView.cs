/*
 * Shows help pages from the HelpApi endpoint in an embedded web view laid over the view area.
 * Refresh builds the query from language, platform and optional PageData, then turns layout
 * offsets into screen-pixel margins and loads the URL. Its back button walks web history before
 * closing the page. A per-frame update drives a progress slider while isShow is set, and a
 * settings click closes the page once it is inactive.
 */
using System;
using System.Collections;
using DordeZo;
using UnityEngine;
using UnityEngine.UI;

public class UIHelpWebView : TTUIPage
{
    /// <summary>
    /// Optional request data; each non-empty property adds one query parameter in parseParam.
    /// </summary>
    public class PageData
    {
        public string ProductKey { get; set; }
        public string SpecialPage { get; set; }
    }

    private WebViewObject webViewObject;
    private RectTransform area;
    private RectTransform prect;
    private Slider sliderProgress;
    /// <summary>
    /// isShow gates progress updates: Refresh sets it last and WillHide clears it. isWebViewInited
    /// tells Refresh that a web view was already Init-ed and must be replaced.
    /// </summary>
    private bool isShow = false;
    private bool isHomePage = true;
    private bool isWebViewInited = false;

    private string HelpApi
    {
        get {  return Settings.Default.HelpApi; }
    }

    private string Language
    {
        get
        {
            return OptionsService.Default.Language.ToLower();
        }
    }
    public UIHelpWebView() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui3/UIWebView";
    }

    public override FillStruct FillColor()
    {
        var ret = new FillStruct();
        // Top and bottom fill bands use the same opaque dark grey.
        ret.top = new Color32(15, 15, 15, 255);
        ret.bottom = new Color32(15, 15, 15, 255);
        return ret;
    }
    
    public override void Awake(GameObject go)
    {
        prect = go.transform.GetComponent<RectTransform>();
        area = TransformHelpers.FindNest(go.transform, "ViewArea").GetComponent<RectTransform>();
        sliderProgress = area.GetComponentInChildren<Slider>();
        sliderProgress.gameObject.SetActive(false);
        
        var handler = go.GetComponent<UIUpdateDelegate>();
        // The page root's UIUpdateDelegate calls OnUpdate, which feeds updateProgress.
        handler.OnUpdate += OnUpdate;
        
        // The web view is created here, and again by each later Refresh, parented to the view
        // area; the native view itself is positioned by the margins set in Refresh.
        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        webViewObject.transform.SetParent(area);
    }

    private void updateProgress()
    {
        if (!isShow) return;

        // Progress is read as a percentage: 45 gives a slider value of 0.45, while 0 or 100 and
        // above hides the slider.
        var val = webViewObject.Progress() / 100f;
        if(val >= 1 || val <= 0)
        {
            sliderProgress.gameObject.SetActive(false);
        }
        else {
            if (!sliderProgress.gameObject.activeSelf)
            {
                sliderProgress.gameObject.SetActive(true);
            }
            sliderProgress.value = val;
        }
    }

    private void OnUpdate()
    {
        updateProgress();
    }

    private string device() {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "ios";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return "android";
        }
        else
        {
            return "other";
        }
    }

    /// <summary>
    /// Example: language "EN" on Android with ProductKey "p1" gives
    /// "lang=en&amp;from=app&amp;device=android&amp;product=p1". With no data, or both properties
    /// empty, only the first three parameters remain.
    /// </summary>
    private string parseParam(PageData data = null)
    {
        var ret = "lang=" + Language;
        ret += "&from=app";
        ret += "&device=" + device();
        if (data == null || 
            (string.IsNullOrEmpty(data.ProductKey) && string.IsNullOrEmpty(data.SpecialPage))) return ret;
        if (!string.IsNullOrEmpty(data.ProductKey))
        {
            ret += "&product=" + data.ProductKey;
        }
        if (!string.IsNullOrEmpty(data.SpecialPage))
        {
            ret += "&special=" + data.SpecialPage;
        }
        return ret;
    }
    public override void Refresh()
    {
        // Mathf.Abs ignores offset signs. Example: offsets top 100, top2 60, bottom 120, bottom2
        // 80 and rect height 1800 give totalHeight 2020; on a 1010-pixel screen, scale 0.5 turns
        // 160 and 200 into margins of 80 and 100.
        var top = Mathf.Abs(prect.offsetMax.y);
        var top2 = Mathf.Abs(area.offsetMax.y);
        var bottom = Mathf.Abs(prect.offsetMin.y);
        var bottom2 = Mathf.Abs(area.offsetMin.y);
        var totalTop = top + top2;
        var totalBottom = bottom + bottom2;
        var totalHeight = prect.rect.height + top + bottom;
        var scale = Screen.height / totalHeight;
        var screenTopMargin = totalTop * scale;
        var screenBottomMargin = totalBottom * scale;
        // Each visit gets a new web view with its own history; destroying the one before releases
        // its native view instead of leaving it behind a second Init.
        if (isWebViewInited)
        {
            GameObject.Destroy(webViewObject.gameObject);
            webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
            webViewObject.transform.SetParent(area);
        }
        // Only the error callback does anything, logging the message; the other callbacks are
        // empty.
        webViewObject.Init(
            msg =>
            {
               
            },
            false,string.Empty,
            msg =>
            {
                Debug.LogError($"[Webview load Error]: {msg}");
            },
            msg =>
            {
            },true);
        isWebViewInited = true;
        // Margins are screen pixels truncated to int, with zero on the left and right.
        webViewObject.SetMargins(0, (int)screenTopMargin, 0, (int)screenBottomMargin);
        webViewObject.SetVisibility(true);
        var url = HelpApi + "?" + parseParam(data as PageData);
        webViewObject.LoadURL(url);
        isHomePage = data == null;
        sliderProgress.gameObject.SetActive(true);
        sliderProgress.value = 0;
        
        var item2 = ToolbarItemFactory.Take<TitleToolbarItem>() as TitleToolbarItem;
        item2.SetTextId(238);
        
        ToolbarService.Show(new ToolbarItemBase[]
        {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o =>
            {
                // Back steps through web history first; only when none is left does it hide the
                // web view and close the page through the transition mask.
                if (webViewObject.CanGoBack())
                {
                    webViewObject.GoBack();
                }
                else
                {
                    webViewObject.SetVisibility(false);
                    UITransitionMask.Transition(() =>
                    {
                        ClosePage(this);
                    });
                }
            }),item2,
            ToolbarItemFactory.Take<NullToolbarItem>()
        }, Toolbar3.Style.NoText);
        isShow = true;

        // Each Refresh adds one handler and WillHide removes one, so the two must stay paired to
        // avoid stacked handlers.
        BottomBarHelper.Default.OnSettingsClick += onSettingsClick;
    }

    public override void WillHide()
    {
        base.WillHide();
        webViewObject.SetVisibility(false);
        sliderProgress.gameObject.SetActive(false);
        isShow = false;
        BottomBarHelper.Default.OnSettingsClick -= onSettingsClick;
    }

    private void onSettingsClick()
    {
        // Closing is deferred to a coroutine that waits until isActive() is false.
        StartCoroutine(waitAndClose());
    }

    private IEnumerator waitAndClose()
    {
        yield return new WaitUntil(()=>!isActive());
        ClosePage(this);
    }
}
