/*
 * Keeps two separate back-stacks of pages, one for the AR flow and one for settings, on a single
 * shared instance that is created lazily. It also passes bottom-bar button clicks on to any
 * subscribers. Screens push the page they leave together with its data. The go-back methods later
 * pop the newest entry and show it again inside a UITransitionMask transition.
 */
using System.Collections.Generic;

public class BottomBarHelper
{

    private static BottomBarHelper _instance;

    private BottomBarHelper()
    {
    }

    /// <summary>
    /// The instance is created on first access, and later reads return that same object, so both
    /// stacks persist between screens.
    /// </summary>
    public static BottomBarHelper Default
    {
        get {

            if (_instance == null) {
                _instance = new BottomBarHelper();
            }

            return _instance;
        }
    }
    public delegate void ClickEventDelegate();

    public event ClickEventDelegate OnArBtnClick;
    public event ClickEventDelegate OnSettingsClick;

    private Stack<PageStruct> arUIStack = new Stack<PageStruct>();

    private Stack<PageStruct> settingsUIStack = new Stack<PageStruct>();

    public void PushArUI(TTUIPage page, object data = null)
    {
        arUIStack.Push(new PageStruct() { Page = page, Data = data });
    }
    public void PushArUI(PageStruct page)
    {
        arUIStack.Push(page);
    }

    /// <summary>
    /// Returns null instead of throwing when the stack is empty; the go-back methods read that as
    /// nothing left to return to.
    /// </summary>
    public PageStruct PopArUI()
    {
        if (arUIStack.Count == 0) {
            return null;
        }

        return arUIStack.Pop();
    }

    public void ClickArEvent()
    {
        if (OnArBtnClick != null) {
            OnArBtnClick();
        }
    }

    public void PushSettingsUI(TTUIPage page, object data = null)
    {
        PushSettingsUI(new PageStruct() { Page = page, Data = data });
    }
    public void PushSettingsUI(PageStruct page)
    {
        settingsUIStack.Push(page);
    }

    public PageStruct PopSettingsUI()
    {
        if (settingsUIStack.Count == 0) {
            return null;
        }

        return settingsUIStack.Pop();
    }

    public void ClickSettingsEvent()
    {
        if (OnSettingsClick != null) {
            OnSettingsClick();
        }
    }

    /// <summary>
    /// An empty settings stack falls back to the UISettings2 page, so going back from settings
    /// still shows a settings screen.
    /// </summary>
    public void SettingsGoBack()
    {
        UITransitionMask.Transition(() => {
            var p = PopSettingsUI();
            if (p == null) {
                TTUIPage.ShowPage<UISettings2>();
            } else {
                TTUIPage.ShowPage(p.Page.name, p.Page, p.Data);
            }
        });

    }

    /// <summary>
    /// An empty AR stack shows no page and leaves the current one as it is.
    /// </summary>
    public void ArGoBack()
    {
        UITransitionMask.Transition(() => {
            var p = PopArUI();
            if (p == null) {
                return;
            }
            TTUIPage.ShowPage(p.Page.name, p.Page, p.Data);
        });
    }

    public class PageStruct
    {
        public TTUIPage Page { get; set; }
        public object Data { get; set; }
    }
}
