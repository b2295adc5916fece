/*
 * Shows a static help page of five labels filled from text ids 23 to 27, with a back button that
 * closes the page through the transition mask. Each Refresh also plays the "moon" help movie full
 * screen. No entity data is read.
 */
using DordeZo;
using UnityEngine;
using UnityEngine.UI;

public class UIHelpModel : TTUIPage
{
    private Text _txtTitle;
    private Text _txtSubtitle;
    private Text _txtImgTips;
    private Text _txtBottomTitle;
    private Text _txtBottomSubtitle;

    public UIHelpModel() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIHelpModel";
    }

    public override void Awake(GameObject go)
    {
        _txtTitle = TransformHelpers.FindNest(go.transform, "TxtTitle").GetComponent<Text>();
        _txtSubtitle = TransformHelpers.FindNest(go.transform, "TxtSubtitle").GetComponent<Text>();
        _txtImgTips = TransformHelpers.FindNest(go.transform, "TxtTips").GetComponent<Text>();
        _txtBottomTitle = TransformHelpers.FindNest(go.transform, "TxtBottomTitle").GetComponent<Text>();
        _txtBottomSubtitle = TransformHelpers.FindNest(go.transform, "TxtBottomSubtitle").GetComponent<Text>();
    }

    private void fillText()
    {
        _txtTitle.text = TextService.TxtById(23);
        _txtSubtitle.text = TextService.TxtById(24);
        _txtImgTips.text = TextService.TxtById(25);
        _txtBottomTitle.text = TextService.TxtById(26);
        _txtBottomSubtitle.text = TextService.TxtById(27);
    }

    public override void Refresh()
    {
        fillText();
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

        // The movie key is fixed, so every visit plays the same help movie.
        MovieService.Default.PlayHelpMovieFullScreen("moon");
    }

    public override void Active()
    {
        base.Active();
        // The page-view name is constant here, so the Begin call in Active and the End call in
        // WillHide always use the same name.
        UmengBridge.BeginPageView("UIHelpModel");
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void WillHide()
    {
        base.WillHide();
        UmengBridge.EndPageView("UIHelpModel");
    }
}
