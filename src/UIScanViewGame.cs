/*
 * Scan page that runs the AR game. Activation applies the target's cached display status with the
 * galaxy turned off, and initialises the game when its state is Unknown or after an earlier exit.
 * Scanning pauses the game behind the model mask unless it has finished; showing opens the game
 * view and either starts a freshly initialised game or resumes a paused one. Hiding exits the game
 * and sets gameExited, so the next activation initialises it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScanViewGame : UIScanViewBase
{

    /// <summary>
    /// Per-target status cache, filled from the status service on the first lookup of each key.
    /// </summary>
    private Dictionary<string, PlanetManager.Status> arStatus = new Dictionary<string, PlanetManager.Status>();
    /// <summary>
    /// Set by onWillHide and cleared by onActive when it initialises the game again.
    /// </summary>
    private bool gameExited = false;

    public UIScanViewGame() : base()
    {
    }

    protected override void onInit()
    {

    }

    protected override void onActive()
    {
        var state = CurrentPlanetStatus();
        state.Galaxy = false;
        PlanetManager.Default.ChangeStatus(state);
        // The game is initialised on first activation and again after it has been exited.
        if (ARGameManager.Default.state == GameState.Unknown || gameExited)
        {
            gameExited = false;
            ARGameManager.Default.InitGame();
        }
    }

    private ToolbarItemBase ItemBack
    {
        get
        {
            return ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent((object o) => showSelect());
        }
    }
    private ToolbarItemBase ItemTitle
    {
        get
        {
            var item = ToolbarItemFactory.Take<TitleToolbarItem>() as TitleToolbarItem;
            // The title is fixed text, not a text id.
            item.SetText("MISSION");
            return item;
        }
    }
    private ToolbarItemBase[] ToolbarScanningModel
    {
        get
        {
            return new ToolbarItemBase[] {
                ItemBack,
                ItemTitle,
                ToolbarItemFactory.Take<HelpToolbarItem>().SetClickEvent((object o) =>
                {
                    // The help item runs an empty transition and opens no page.
                    UITransitionMask.Transition(() => { });
                }),
            };
        }
    }
    protected override void onScanning()
    {
        // A finished game keeps its current pages and toolbar when scanning resumes.
        if (ARGameManager.Default.state == GameState.Finished)
        {
            return;
        }

        TTUIPage.ShowPage<UIScanModelMask>();
        ToolbarService.Show(ToolbarScanningModel, Toolbar3.Style.NoText);
        TTUIPage.ClosePage<UIGameView>();
        ARGameManager.Default.Pause();
    }

    protected override void onShowing()
    {
        LocationManager.Default.Hide();
        TTUIPage.ClosePage<UIScanModelMask>();
        TTUIPage.ShowPage<UIGameView>(ARGameManager.Default.game);
        this.PlanetInfo.gameObject.SetActive(false);

        // Inited means not yet started, so the first show starts the game; any other state resumes
        // it.
        if (ARGameManager.Default.state == GameState.Inited)
        {
            ARGameManager.Default.StartGame();
        }
        else
        {
            ARGameManager.Default.Resume();
        }
    }

    protected override void onWillHide()
    {
        // Exiting the game marks it so that the next onActive initialises a new one.
        ARGameManager.Default.ExitGame();
        gameExited = true;
        TTUIPage.ClosePage<UIScanModelMask>();
        TTUIPage.ClosePage<UIGameView>();

    }

    public override void RefreshScanState()
    {
        base.RefreshScanState();
        refreshPlanet();
    }

    public PlanetManager.Status CurrentPlanetStatus()
    {
        PlanetManager.Status state = PlanetManager.StateHideAll;
        string key = ScanViewController.Default.ScanTarget;
        if (!arStatus.TryGetValue(key, out state))
        {
            state = ArDisplayStatusService.StatusByKey(key);
            arStatus.Add(key, state);
        }
        // The location point flag is cleared on every status returned.
        state.LocationPoint = false;
        return state;
    }
    private void refreshPlanet()
    {
        // Background and Idle hide all planets; Showing applies CurrentPlanetStatus, which
        // includes the cleared location point.
        switch (ScanViewController.Default.State)
        {
            case ScanViewController.ViewState.Background:
            case ScanViewController.ViewState.Idle:
                PlanetManager.Default.ChangeStatus(PlanetManager.StateHideAll);
                break;
            case ScanViewController.ViewState.Showing:
                PlanetManager.Default.ChangeStatus(CurrentPlanetStatus());
                break;
        }
    }
}
