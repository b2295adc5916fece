/*
 * Scan page for the footprint target: it subscribes to settings on activation, hides the footprint
 * scene while scanning, and shows it with a pack-state toolbar item when showing. Hiding hides the
 * footprints and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScanViewFootprint : UIScanViewBase
{
    public UIScanViewFootprint() : base()
    {
    }
    protected override void onInit()
    {

    }
    protected override void onActive()
    {
        BottomBarHelper.Default.OnSettingsClick += onSettingsClick;
    }
    protected override void onScanning()
    {
        scanToolbar();
        // Scanning only swaps the toolbar and hides the footprints; the base view handles the
        // panels.
        FootprintManager.Default.Hide();
    }
    protected override void onShowing()
    {
        this.PlanetInfo.gameObject.SetActive(false);
        FootprintManager.Default.Show();
        showToolbar();
    }

    private void scanToolbar()
    {
        ToolbarService.Show(new ToolbarItemBase[] {
                ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent((object o) => showSelect()),
                ToolbarItemFactory.Take<NullToolbarItem>(),
            }, Toolbar3.Style.NoText);
    }

    private void showToolbar()
    {
        // Clicking toggles the info panel through the footprint manager; the toolbar is rebuilt on
        // each show, so the item's state is read fresh from whether the panel is not standing.
        var item = ToolbarItemFactory
                    .Take<PackStateToolbarItem>()
                    .SetClickEvent((object o) => FootprintManager.Default.ChangeInfoUIState()) as PackStateToolbarItem;
        item.SetState(!FootprintManager.Default.infoUI.IsStand());



        ToolbarService.Show(new ToolbarItemBase[] {
                ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent((object o) => showSelect()),
                item,
            }, Toolbar3.Style.NoText);
    }

    protected override void onWillHide()
    {
        FootprintManager.Default.Hide();
        BottomBarHelper.Default.OnSettingsClick -= onSettingsClick;
    }

    private void onSettingsClick()
    {
        BottomBarHelper.Default.PushArUI(this);
    }
}
