/// <summary>
/// Settings page of the bottom bar: the same settings as UISettings in the newer layout. It is
/// left through the bottom bar, so it shows no toolbar.
/// </summary>
public class UISettings2 : UISettings
{
    public UISettings2()
    {
        uiPath = "ui3/UISettings2";
    }

    protected override void showToolbar()
    {
        ToolbarService.Close();
    }
}
