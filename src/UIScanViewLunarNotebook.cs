/*
 * Scan page for the lunar notebook target, handing the scene over to the lunar notebook manager.
 * Activation enters the notebook, turns off the main audio object and subscribes to settings;
 * hiding hides the notebook and backs out of it, restores music according to the user's option,
 * and unsubscribes. Scanning hides the notebook, while showing hides the planet info and shows the
 * notebook, both with a back-and-help toolbar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScanViewLunarNotebook : UIScanViewBase
{
    public UIScanViewLunarNotebook() : base()
    {
    }
    protected override void onInit()
    {

    }
    protected override void onActive()
    {
        LunarNotebookManager.Default.Enter();
        SoundManager.Defaut.MainAudioSource.gameObject.SetActive(false);
        BottomBarHelper.Default.OnSettingsClick += onSettingsClick;
    }


    protected override void onScanning()
    {

        showToolbar();
        LunarNotebookManager.Default.Hide();
    }
    protected override void onShowing()
    {
        this.PlanetInfo.gameObject.SetActive(false);
        showToolbar();
        LunarNotebookManager.Default.Show();
    }

    private void showToolbar()
    {
        // Back returns to target selection; help, inside a transition, pushes this page onto the
        // AR UI stack and opens the help web view for the current scan target.
        ToolbarService.Show(new ToolbarItemBase[] {
                ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent((object o) => showSelect()),
                ToolbarItemFactory.Take<HelpToolbarItem>().SetClickEvent((object o) => {
                    UITransitionMask.Transition(()=>{
                        BottomBarHelper.Default.PushArUI(this);
				        var pageData = new UIHelpWebView.PageData();
				        pageData.ProductKey = ScanViewController.Default.ScanTarget;
				        TTUIPage.ShowPage<UIHelpWebView>(pageData);
                    });
                }),
            }, Toolbar3.Style.NoText);
    }

    protected override void onWillHide()
    {
        LunarNotebookManager.Default.Hide();
        LunarNotebookManager.Default.Back();
        // The audio object is turned back on only when the music option is on.
        SoundManager.Defaut.MainAudioSource.gameObject.SetActive(DordeZo.OptionsService.Default.MusicOpt);
        BottomBarHelper.Default.OnSettingsClick -= onSettingsClick;
    }

    private void onSettingsClick()
    {
        BottomBarHelper.Default.PushArUI(this);
    }
}
