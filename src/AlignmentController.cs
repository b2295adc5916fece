/*
 * Runs a two-page alignment walkthrough for each planet id through a lazily created singleton.
 * Show opens the page for the planet's saved step, and Next and Back move between the Step1 and
 * Step2 pages. Moving past either end marks the planet Finish, restores the scan view's planet
 * status and raises OnClose. stepDict keeps progress per planet, while currentPlanetId and
 * currentPage track the one walkthrough on screen, so Next and Back need a prior Show. The static
 * helpers change the status of the UIScanViewPlanet held by ScanViewController and push it to
 * PlanetManager.
 */
using DordeZo.Services;
using System.Collections.Generic;

/// <summary>
/// 校准页面
/// </summary>
public class AlignmentController
{
    private static AlignmentController _instance;

    public enum AlignmentStep
    {
        Step1,
        Step2,
        Finish
    }

    private string currentPlanetId;
    public delegate void AlignmentEventDelegate();
    public event AlignmentEventDelegate OnClose;
    /// <summary>
    /// Entries are never removed, so a planet keeps its last step until it is shown again.
    /// </summary>
    private Dictionary<string, AlignmentStep> stepDict = new Dictionary<string, AlignmentStep>();

    private UIAlignStep1 stepUI1 = new UIAlignStep1();
    private UIAlignStep2 stepUI2 = new UIAlignStep2();

    /// <summary>
    /// Private, so Default is the only way to get an instance.
    /// </summary>
    private AlignmentController()
    {

    }

    private TTUIPage currentPage;

    public static AlignmentController Default
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AlignmentController();
            }
            return _instance;
        }
    }

    public bool IsFinish(string planetId)
    {
        AlignmentStep state;
        if (stepDict.TryGetValue(planetId, out state))
        {
            if (state == AlignmentStep.Finish)
            {
                return true;
            }
        }
        return false;
    }

    public void Show(string planetId)
    {
        AlignmentStep step;
        if (!stepDict.TryGetValue(planetId, out step))
        {
            step = AlignmentStep.Step1;
            stepDict[planetId] = step;
        }
        // Showing a finished planet restarts it at Step1.
        if (step == AlignmentStep.Finish)
        {
            step = AlignmentStep.Step1;
            stepDict[planetId] = step;
        }
        showMask(step);
        currentPlanetId = planetId;
    }

    public void Next()
    {
        // Needs a prior Show: indexing stepDict with a null or unknown id throws.
        AlignmentStep step = stepDict[currentPlanetId];
        switch (step)
        {
            case AlignmentStep.Step1:
                // The current page is closed before the next one opens, so only one step page is
                // on screen.
                TTUIPage.ClosePage(stepUI1);
                stepDict[currentPlanetId] = AlignmentStep.Step2;
                showMask(AlignmentStep.Step2);
                break;
            case AlignmentStep.Step2:
                // Next on Step2 ends the walkthrough.
                finish();
                break;
        }
    }

    public void Back()
    {
        AlignmentStep step = stepDict[currentPlanetId];

        switch (step)
        {
            case AlignmentStep.Step1:
                // Back on Step1 also ends the walkthrough and marks it Finish, the same as
                // completing it.
                finish();
                break;
            case AlignmentStep.Step2:
                TTUIPage.ClosePage(stepUI2);
                stepDict[currentPlanetId] = AlignmentStep.Step1;
                showMask(AlignmentStep.Step1);
                break;
        }
    }

    // Open Methods
    public void Hide()
    {
        // Closes the page but leaves the stored step alone, so a later Show resumes at that step.
        if (currentPage != null)
        {
            ResetLocationCount();
            TTUIPage.ClosePage(currentPage);
            currentPage = null;
        }
    }

    private void showMask(AlignmentStep step)
    {
        switch (step)
        {
            case AlignmentStep.Step1:
                TTUIPage.ShowPage(stepUI1.name, stepUI1);
                currentPage = stepUI1;
                break;
            case AlignmentStep.Step2:
                TTUIPage.ShowPage(stepUI2.name, stepUI2);
                currentPage = stepUI2;
                break;
        }
    }

    private void finish()
    {
        stepDict[currentPlanetId] = AlignmentStep.Finish;
        ResetLocationCount();
        ResetGalaxyState();
        TTUIPage.ClosePage(currentPage);
        currentPage = null;
        if (OnClose != null)
        {
            OnClose();
        }
    }

    /// <summary>
    /// Only ever lowers the limit. It changes the status when the current maximum count is set and
    /// at least count. Example: a limit of 5 with count 2 becomes 2, while a limit of 1 or null
    /// stays as it is.
    /// </summary>
    public static void SetLocationCount(int count = 2)
    {
        UIScanViewPlanet view = ScanViewController.Default.View as UIScanViewPlanet;

        PlanetManager.Status status = view.CurrentPlanetStatus();

        if (status.LocationPointMaxCountFilter != null && status.LocationPointMaxCountFilter >= count)
        {
            status.LocationPointMaxCountFilter = count;

            PlanetManager.Default.ChangeStatus(status);
        }
    }

    /// <summary>
    /// Undoes SetLocationCount by copying the location-point count limit from the status table row
    /// for the current entity's planet key. The other status fields keep their current values.
    /// </summary>
    public static void ResetLocationCount()
    {
        var entity = DordeZo.Services.EntityService.Default.CurrentEntity.Value;
        PlanetManager.Status oldSta = ArDisplayStatusService.StatusByKey(entity.PlanetKey);
        UIScanViewPlanet view = ScanViewController.Default.View as UIScanViewPlanet;

        PlanetManager.Status status = view.CurrentPlanetStatus();

        status.LocationPointMaxCountFilter = oldSta.LocationPointMaxCountFilter;

        PlanetManager.Default.ChangeStatus(status);
    }

    /// <summary>
    /// 根据场景类型重置引导页面太阳系状态
    /// </summary>
    public static void ResetGalaxyState()
    {
        UIScanViewPlanet view = ScanViewController.Default.View as UIScanViewPlanet;
        PlanetManager.Status status = view.CurrentPlanetStatus();
        // The mini scan view always shows the galaxy. Otherwise it is shown only when the space
        // switch toolbar item is on. Either way the status is pushed to PlanetManager.
        if (ScanViewController.Default.IsScanMini)
        {
            status.ShowGalaxy();
        }
        else
        {
            var switchTool = ToolbarItemFactory.Take<SpaceSwitchToolbarItem>() as SpaceSwitchToolbarItem;
            if (switchTool.IsOn)
            {
                status.ShowGalaxy();
            }
        }

        PlanetManager.Default.ChangeStatus(status);
    }
}
