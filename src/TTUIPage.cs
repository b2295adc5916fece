using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every UI page. A page is a plain object that owns one view: the first ShowPage loads
/// the view from uiPath through delegateSyncLoadUI, puts a copy under the UI root and calls Awake
/// with it once; every ShowPage then sets data and calls Active, RefreshTextFont and Refresh.
/// One page is kept per name (the type name for ShowPage&lt;T&gt;): showing a name again reuses the
/// page stored under it, not the instance passed in.
/// Normal pages form a back stack. Showing a normal page with UIMode.HideOther hides the other
/// shown normal pages (WillHide, then Hide); ClosePage on the top normal page hides it and shows the
/// one before it again. Fixed and pop-up pages hide nothing and are not in the stack; pop-ups are
/// drawn above fixed pages, and fixed pages above normal ones.
/// </summary>
public abstract class TTUIPage
{
    /// <summary>
    /// Loads a view by path; TTUIBind sets it to Resources.Load.
    /// </summary>
    public static Func<string, UnityEngine.Object> delegateSyncLoadUI = null;

    public string name = string.Empty;
    public string uiPath = string.Empty;
    public object data = null;

    public UIType type = UIType.Normal;
    public UIMode mode = UIMode.DoNothing;
    public UICollider collider = UICollider.Normal;
    public UIFillMode fillMode = UIFillMode.None;

    public GameObject gameObject;
    public Transform transform;

    /// <summary>
    /// Component on the view that runs the page's coroutines, so they stop with the view.
    /// </summary>
    private MonoBehaviour coroutineRunner;

    private static Dictionary<string, TTUIPage> allPages = new Dictionary<string, TTUIPage>();
    /// <summary>
    /// Normal pages in the order they were last shown; the last one is the top page.
    /// </summary>
    private static List<TTUIPage> pageStack = new List<TTUIPage>();

    private static GameObject uiRoot;
    private static Transform normalRoot;
    private static Transform fixedRoot;
    private static Transform popUpRoot;
    private static Image fillTop;
    private static Image fillBottom;

    protected TTUIPage(UIType type, UIMode mode, UICollider collider, UIFillMode fillMode = UIFillMode.None)
    {
        this.type = type;
        this.mode = mode;
        this.collider = collider;
        this.fillMode = fillMode;
        this.name = GetType().ToString();
    }

    #region Page hooks

    /// <summary>
    /// Called once, when the view has just been loaded.
    /// </summary>
    public virtual void Awake(GameObject go)
    {
    }

    /// <summary>
    /// Called on every show, after Active, to fill the view from data.
    /// </summary>
    public virtual void Refresh()
    {
    }

    /// <summary>
    /// Shows the view above its siblings; a normal page also colours the fill strips.
    /// </summary>
    public virtual void Active()
    {
        gameObject.SetActive(true);
        if (transform.parent != null)
        {
            transform.SetSiblingIndex(transform.parent.childCount - 1);
        }
        if (type == UIType.Normal)
        {
            UpdateFillStrip();
        }
    }

    /// <summary>
    /// Called just before Hide when the page is closed or hidden by another page.
    /// </summary>
    public virtual void WillHide()
    {
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Colours of the strips above and below this page; black unless a page says otherwise.
    /// </summary>
    public virtual FillStruct FillColor()
    {
        return new FillStruct { top = Color.black, bottom = Color.black };
    }

    /// <summary>
    /// Called on every show, after Active, so texts can take the font of the current language.
    /// </summary>
    public virtual void RefreshTextFont()
    {
    }

    #endregion

    public bool isActive()
    {
        return gameObject != null && gameObject.activeSelf;
    }

    /// <summary>
    /// Shows the strips that fillMode names, in the colours of FillColor, and hides the others.
    /// </summary>
    public void UpdateFillStrip()
    {
        ensureRoot();
        FillStruct fill = FillColor();
        fillTop.color = fill.top;
        fillBottom.color = fill.bottom;
        fillTop.gameObject.SetActive(fillMode == UIFillMode.Top || fillMode == UIFillMode.TopAndBottom);
        fillBottom.gameObject.SetActive(fillMode == UIFillMode.Bottom || fillMode == UIFillMode.TopAndBottom);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (coroutineRunner == null)
        {
            Debug.LogError(name + ": no view to run a coroutine on");
            return null;
        }
        return coroutineRunner.StartCoroutine(routine);
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (coroutineRunner != null && routine != null)
        {
            coroutineRunner.StopCoroutine(routine);
        }
    }

    #region Show and close

    public static void ShowPage<T>() where T : TTUIPage, new()
    {
        ShowPage<T>((object)null);
    }

    /// <summary>
    /// The page gets the action as its data; a page such as UISettings calls it when it closes.
    /// </summary>
    public static void ShowPage<T>(Action callback) where T : TTUIPage, new()
    {
        ShowPage<T>((object)callback);
    }

    public static void ShowPage<T>(object pageData) where T : TTUIPage, new()
    {
        ensureRoot();
        string pageName = typeof(T).ToString();
        TTUIPage page;
        if (!allPages.TryGetValue(pageName, out page))
        {
            page = new T();
        }
        ShowPage(pageName, page, pageData);
    }

    public static void ShowPage(string pageName, TTUIPage pageInstance)
    {
        ShowPage(pageName, pageInstance, null);
    }

    public static void ShowPage(string pageName, TTUIPage pageInstance, object pageData)
    {
        if (string.IsNullOrEmpty(pageName) || pageInstance == null)
        {
            Debug.LogError("TTUIPage.ShowPage needs a page name and a page");
            return;
        }
        ensureRoot();
        TTUIPage page;
        if (!allPages.TryGetValue(pageName, out page))
        {
            page = pageInstance;
            allPages[pageName] = page;
        }
        page.show(pageData);
    }

    /// <summary>
    /// Closes the top normal page and shows the one before it; the last page is never closed.
    /// </summary>
    public static void ClosePage()
    {
        ensureRoot();
        if (pageStack.Count < 2)
        {
            return;
        }
        ClosePage(pageStack[pageStack.Count - 1]);
    }

    public static void ClosePage<T>() where T : TTUIPage
    {
        ensureRoot();
        TTUIPage page;
        if (allPages.TryGetValue(typeof(T).ToString(), out page))
        {
            ClosePage(page);
        }
    }

    /// <summary>
    /// Hides the page if shown and takes it off the back stack. When it was the top normal page,
    /// the page before it is shown again unless it is still showing.
    /// </summary>
    public static void ClosePage(TTUIPage page)
    {
        if (page == null)
        {
            return;
        }
        ensureRoot();
        bool wasTop = pageStack.Count > 0 && pageStack[pageStack.Count - 1] == page;
        pageStack.Remove(page);
        if (page.isActive())
        {
            page.WillHide();
            page.Hide();
        }
        if (wasTop && pageStack.Count > 0)
        {
            TTUIPage previous = pageStack[pageStack.Count - 1];
            if (!previous.isActive())
            {
                previous.show(previous.data);
            }
        }
    }

    #endregion

    private void show(object pageData)
    {
        data = pageData;
        if (!loadView())
        {
            return;
        }
        if (type == UIType.Normal)
        {
            if (mode == UIMode.HideOther)
            {
                foreach (TTUIPage other in pageStack.ToArray())
                {
                    if (other != this && other.isActive())
                    {
                        other.WillHide();
                        other.Hide();
                    }
                }
            }
            pageStack.Remove(this);
            pageStack.Add(this);
        }
        Active();
        RefreshTextFont();
        Refresh();
    }

    /// <summary>
    /// Loads the view the first time (or again once it has been destroyed) and calls Awake with it.
    /// A GameObject page stays at the scene root; the others go under the UI root of their type.
    /// </summary>
    private bool loadView()
    {
        if (gameObject != null)
        {
            return true;
        }
        if (delegateSyncLoadUI == null)
        {
            TTUIBind.Bind();
        }
        GameObject prefab = delegateSyncLoadUI(uiPath) as GameObject;
        if (prefab == null)
        {
            Debug.LogError(name + ": no view at " + uiPath);
            return false;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.name = prefab.name;
        if (type != UIType.GameObject)
        {
            go.transform.SetParent(type == UIType.PopUp ? popUpRoot : type == UIType.Fixed ? fixedRoot : normalRoot, false);
        }
        gameObject = go;
        transform = go.transform;
        coroutineRunner = go.GetComponent<EventBehaviour>();
        if (coroutineRunner == null)
        {
            coroutineRunner = go.AddComponent<EventBehaviour>();
        }
        Awake(go);
        return true;
    }

    /// <summary>
    /// Makes the UI root (a canvas holding the fill strips, then the normal, fixed and pop-up
    /// layers) when there is none. A root that has been destroyed took every view with it, so the
    /// pages and the back stack are forgotten too.
    /// </summary>
    private static void ensureRoot()
    {
        if (uiRoot != null)
        {
            return;
        }
        allPages.Clear();
        pageStack.Clear();
        uiRoot = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas));
        UnityEngine.Object.DontDestroyOnLoad(uiRoot);
        fillTop = makeLayer("FillTop", new Vector2(0, 1), new Vector2(1, 1), typeof(Image)).GetComponent<Image>();
        fillBottom = makeLayer("FillBottom", new Vector2(0, 0), new Vector2(1, 0), typeof(Image)).GetComponent<Image>();
        normalRoot = makeLayer("NormalRoot", Vector2.zero, Vector2.one).transform;
        fixedRoot = makeLayer("FixedRoot", Vector2.zero, Vector2.one).transform;
        popUpRoot = makeLayer("PopUpRoot", Vector2.zero, Vector2.one).transform;
        fillTop.gameObject.SetActive(false);
        fillBottom.gameObject.SetActive(false);
    }

    private static GameObject makeLayer(string layerName, Vector2 anchorMin, Vector2 anchorMax, params Type[] components)
    {
        GameObject go = new GameObject(layerName, typeof(RectTransform));
        foreach (Type component in components)
        {
            go.AddComponent(component);
        }
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.SetParent(uiRoot.transform, false);
        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        rt.sizeDelta = new Vector2(0, anchorMin.y == anchorMax.y ? rt.sizeDelta.y : 0);
        return go;
    }
}
