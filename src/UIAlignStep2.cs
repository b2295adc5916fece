/*
 * Runs the second alignment page, where the planet's scale and position are adjusted while the
 * mesh ball is shown. The slider scales the planet by the change since its last value, the add and
 * sub buttons nudge the slider, and the four arrow buttons move the planet one unit on X or Y. The
 * Go button hides the mesh ball and brings back moon AR, starts CommitOptions as a coroutine and
 * advances the AlignmentController. Refresh rebuilds the toolbar, shows the mesh ball, and hides
 * the page and mesh ball while the scan view is scanning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DordeZo.Model;
using DordeZo.Services;
using DordeZo;

public class UIAlignStep2 : TTUIPage {
    public UIAlignStep2():base(UIType.Fixed, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom){
        uiPath = "ui3/UIAlignStep2";
    }

    private Button btnGo;
    private Slider sliderScale;
    private Button btnAdd;
    private Button btnSub;
    private Button btnUp;
    private Button btnRight;
    private Button btnDown;
    private Button btnLeft;
    private GameObject objUI;

    /// <summary>
    /// Holds the slider value last applied, so each change scales by its delta only; Awake syncs it
    /// to the slider.
    /// </summary>
    private float lastValue = 1;

    private void goNext()
    {
        // The mesh ball is hidden and moon AR restored before saving and moving on, so the next
        // step does not open with the adjustment ball still visible.
        hideAmendBall();
        // The save runs as a coroutine on the dispatcher, so Next closes this page at once without
        // stopping the save.
        UnityMainThreadDispatcher.Instance().StartCoroutine(commit());
        AlignmentController.Default.Next();
    }

    private void goBack()
    {
        AlignmentController.Default.Back();
    }

    /// <summary>
    /// Scaling is multiplicative. For example, with scale 2 and lastValue 1, moving to 1.1
    /// multiplies by 1.1 to give 2.2; moving back to 1.0 then multiplies by 0.9, giving 1.98.
    /// </summary>
    private void onSliderScale(float value)
    {
        var scale = PlanetManager.Default.GetScale();
        scale *= 1 + (value - lastValue);
        PlanetManager.Default.SetScale(scale);
        lastValue = value;
    }

    private void onAdd()
    {
        // Setting value fires onValueChanged, so onSliderScale does the scaling; Slider clamps to
        // its range, and at a bound the value does not change and no scaling happens.
        sliderScale.value += 0.01f;
    }

    private void onSub()
    {
        sliderScale.value -= 0.01f;
    }

    private void onUp()
    {
        // Each arrow button moves by a fixed step of 1 in PlanetManager's units, positive for up
        // and right, negative for down and left.
        PlanetManager.Default.MoveY(1);
    }

    private void onRight()
    {
        PlanetManager.Default.MoveX(1);
    }

    private void onDown()
    {
        PlanetManager.Default.MoveY(-1);
    }

    private void onLeft()
    {
        PlanetManager.Default.MoveX(-1);
    }

    /// <summary>
    /// Wraps CommitOptions in an iterator so it can be started on the main-thread dispatcher and
    /// keep running after this page closes.
    /// </summary>
    private System.Collections.IEnumerator commit()
    {
        yield return EntityService.Default.CommitOptions();
    }

    public override void Awake(GameObject go)
    {
        objUI = go;
        btnGo = TransformHelpers.FindNest(go.transform, "BtnGo").GetComponent<Button>();
        sliderScale = TransformHelpers.FindNest(go.transform, "SliderScale").GetComponent<Slider>();
        btnAdd = TransformHelpers.FindNest(go.transform, "BtnAdd").GetComponent<Button>();
        btnSub = TransformHelpers.FindNest(go.transform, "BtnSub").GetComponent<Button>();
        btnUp = TransformHelpers.FindNest(go.transform, "BtnUp").GetComponent<Button>();
        btnRight = TransformHelpers.FindNest(go.transform, "BtnRight").GetComponent<Button>();
        btnDown = TransformHelpers.FindNest(go.transform, "BtnDown").GetComponent<Button>();
        btnLeft = TransformHelpers.FindNest(go.transform, "BtnLeft").GetComponent<Button>();

        btnGo.onClick.AddListener(goNext);
        sliderScale.onValueChanged.AddListener(onSliderScale);
        // Syncing here makes the first delta relative to the slider's start value rather than the
        // field default of 1.
        lastValue = sliderScale.value;
        btnAdd.onClick.AddListener(onAdd);
        btnSub.onClick.AddListener(onSub);
        btnUp.onClick.AddListener(onUp);
        btnRight.onClick.AddListener(onRight);
        btnDown.onClick.AddListener(onDown);
        btnLeft.onClick.AddListener(onLeft);
    }

    private void showMeshBall()
    {
        var currentView = ScanViewController.Default.View as UIScanViewPlanet;
        var status = currentView.CurrentPlanetStatus();
        // Only the mesh ball is shown while adjusting; texture moon, AR moon and galaxy are
        // hidden.
        status.HideMoonTexture().HideMoonAr().ShowMeshBall().HideGalaxy();
        PlanetManager.Default.ChangeStatus(status);
    }

    private void hideAmendBall()
    {
        var currentView = ScanViewController.Default.View as UIScanViewPlanet;
        var status = currentView.CurrentPlanetStatus();
        // Galaxy is not touched here, so it keeps whatever the current status holds.
        status.HideMoonTexture().ShowMoonAr().HideMeshBall();
        PlanetManager.Default.ChangeStatus(status);
    }

    public override void Refresh()
    {
        var titleToolbarItem = ToolbarItemFactory.Take<TitleToolbarItem>() as TitleToolbarItem;
        titleToolbarItem.SetTextId(236);
        ToolbarService.Show(new ToolbarItemBase[] {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o => goBack()),
            titleToolbarItem,
            ToolbarItemFactory.Take<NullToolbarItem>(),
        }, Toolbar3.Style.NoText);

        // The mesh ball is shown first and then hidden again below if the scan view is scanning.
        showMeshBall();

        bool isScanning = ScanViewController.Default.State == ScanViewController.ViewState.Scanning;
        objUI.SetActive(!isScanning);
        if (isScanning)
        {
            var currentView = ScanViewController.Default.View as UIScanViewPlanet;
            var status = currentView.CurrentPlanetStatus();
            PlanetManager.Default.ChangeStatus(status.HideMeshBall());
        }

        // 暂停定位
        UnityMainThreadDispatcher.Instance().StartCoroutine(LocationManager.Default.viewer.Hide());
        AlignmentController.SetLocationCount(2);
            }

    public override void Active()
    {
        base.Active();
        // The page view name includes ScanTarget and matches the EndPageView call in Hide.
        UmengBridge.BeginPageView("UIAlignStep2" + ScanViewController.Default.ScanTarget);
    }

    public override void Hide()
    {
        base.Hide();
        UmengBridge.EndPageView("UIAlignStep2" + ScanViewController.Default.ScanTarget);
    }
}
