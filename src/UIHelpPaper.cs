/*
 * Shows a static help page of four labels, filled on each Refresh from text ids 19 to 22. A back
 * button closes the page through the transition mask. Active and WillHide bracket a page view
 * named after the scan target.
 */
using DordeZo;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;

public class UIHelpPaper : TTUIPage
{
    private Text _txtTitle;
    private Text _txtSubtitle;
    private Text _txtBottomTitle;
    private Text _txtBottomSubTitle;

    public UIHelpPaper() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIHelpPaper";
    }

    public override void Awake(GameObject go)
    {
        _txtTitle = TransformHelpers.FindNest(go.transform, "TxtTitle").GetComponent<Text>();
        _txtSubtitle = TransformHelpers.FindNest(go.transform, "TxtSubtitle").GetComponent<Text>();
        _txtBottomTitle =
            TransformHelpers.FindNest(go.transform, "TxtBottomTitle").GetComponent<Text>();
        _txtBottomSubTitle =
            TransformHelpers.FindNest(go.transform, "TxtBottomSubtitle").GetComponent<Text>();
    }

    private void fillText()
    {
        _txtTitle.text = TextService.TxtById(19);
        _txtSubtitle.text = TextService.TxtById(20);
        _txtBottomTitle.text = TextService.TxtById(21);
        _txtBottomSubTitle.text = TextService.TxtById(22);
    }

    public override void Refresh()
    {
        fillText();
        // Only the toolbar is set here; no movie or entity assets are used on this page.
        ToolbarService.Show(new ToolbarItemBase[]
        {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o =>
            {
                UITransitionMask.Transition(() =>
                {
                    ClosePage(this);
                });
            }),
            ToolbarItemFactory.Take<NullToolbarItem>()
        }, Toolbar3.Style.NoText);
    }

    public override void Active()
    {
        base.Active();
        UmengBridge.BeginPageView("UIHelpPaper"+ScanViewController.Default.ScanTarget);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void WillHide()
    {
        base.WillHide();
        // Must build the same string as Active, so the page view ends under the name it began
        // with.
        UmengBridge.EndPageView("UIHelpPaper"+ScanViewController.Default.ScanTarget);
    }
}
