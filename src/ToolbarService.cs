/// <summary>
/// Keeps one UIToolbar3 page in a lazily created singleton. Show opens the page with the given
/// items and style and sets isShow, and Close closes the page only if Show has been called before.
/// </summary>
public class ToolbarService
{
    private static ToolbarService _instance;
    private UIToolbar3 toolbar;
    private bool isShow;

    private ToolbarService()
    {
        toolbar = new UIToolbar3();
    }

    private static ToolbarService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ToolbarService();
            }
            return _instance;
        }
    }

    public static void Show(ToolbarItemBase[] items, Toolbar3.Style style = Toolbar3.Style.NoText)
    {
        UIToolbar3 toolbar = Instance.toolbar;
        TTUIPage.ShowPage(toolbar.name, toolbar, items);
        toolbar.SetToolbarStyle(style);
        Instance.isShow = true;
    }

    public static void Close()
    {
        if (Instance.isShow)
        {
            TTUIPage.ClosePage(Instance.toolbar);
        }
    }
}
