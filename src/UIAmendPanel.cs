/*
 * Lets the user nudge, scale and switch the display mode of the planet model through
 * PlanetManager.Default from a fixed panel of arrow, scale and toggle controls. Awake looks up
 * every label, button and image by child name, fills the texts and wires the handlers. Refresh
 * reloads the texts, takes a sprite from the current entity's assets, resets the toggle to the
 * dimmed mesh-ball state and hides every adjustment control while scanning. Each display change
 * reads the scan view's current planet status, sets a few show or hide flags on it and hands it
 * back to PlanetManager.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;

public class UIAmendPanel : TTUIPage
{
    private Button _btnUp;
    private Button _btnDown;
    private Button _btnLeft;
    private Button _btnRight;
    private Button _btnAdd;
    private Button _btnSub;
    private Toggle _btnBall;
    private Image _imgVirtualBall;
    private Image _imgVirtualIcon;
    private Text _txtTitle;
    private Text _txtLine1;
    private Text _txt2_1;
    private Text _txt2_2;
    private Text _txt3_1;
    private Text _txt3_2;
    private Text _txt4_1;
    private Text _txt4_2;
    private Text _txtLine5;
    private Text _txt6_1;
    private Text _txt6_2;



    public UIAmendPanel() : base(UIType.Fixed, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIAmendPanel";
    }

    /// <summary>
    /// Fills every label from TextService by numeric id. Rows 2 and 4 share id 6. Runs from
    /// fillText and again on each Refresh.
    /// </summary>
    void refreshAllText()
    {
        _txtTitle.text = TextService.TxtById(4);
        _txtLine1.text = TextService.TxtById(5);
        _txt2_1.text = TextService.TxtById(6);
        _txt2_2.text = TextService.TxtById(7);
        _txt3_1.text = TextService.TxtById(8);
        _txt3_2.text = TextService.TxtById(9);
        _txt4_1.text = TextService.TxtById(6);
        _txt4_2.text = TextService.TxtById(10);
        _txtLine5.text = TextService.TxtById(11);
        _txt6_1.text = TextService.TxtById(195);
        _txt6_2.text = TextService.TxtById(196);
    }

    /// <summary>
    /// Assigns the Text fields before calling refreshAllText, which writes to all of them, so this
    /// must run before any refresh.
    /// </summary>
    void fillText(GameObject go)
    {
        _txtTitle = TransformHelpers.FindNest(go.transform, "TxtTitle").GetComponent<Text>();
        _txtLine1 = TransformHelpers.FindNest(go.transform, "TextLine1").GetComponent<Text>();
        _txt2_1 = TransformHelpers.FindNest(go.transform, "Txt2_1").GetComponent<Text>();
        _txt2_2 = TransformHelpers.FindNest(go.transform, "Txt2_2").GetComponent<Text>();
        _txt3_1 = TransformHelpers.FindNest(go.transform, "Txt3_1").GetComponent<Text>();
        _txt3_2 = TransformHelpers.FindNest(go.transform, "Txt3_2").GetComponent<Text>();
        _txt4_1 = TransformHelpers.FindNest(go.transform, "Txt4_1").GetComponent<Text>();
        _txt4_2 = TransformHelpers.FindNest(go.transform, "Txt4_2").GetComponent<Text>();
        _txtLine5 = TransformHelpers.FindNest(go.transform, "TxtLine5").GetComponent<Text>();
        _txt6_1 = TransformHelpers.FindNest(go.transform, "Txt6_1").GetComponent<Text>();
        _txt6_2 = TransformHelpers.FindNest(go.transform, "Txt6_2").GetComponent<Text>();
        refreshAllText();
    }


    /// <summary>
    /// Labels are looked up and filled before the buttons are found and wired.
    /// </summary>
    public override void Awake(GameObject go)
    {
        fillText(go);

        _btnUp = TransformHelpers.FindNest(go.transform, "BtnUp").GetComponent<Button>();
        _btnDown = TransformHelpers.FindNest(go.transform, "BtnDown").GetComponent<Button>();
        _btnLeft = TransformHelpers.FindNest(go.transform, "BtnLeft").GetComponent<Button>();
        _btnRight = TransformHelpers.FindNest(go.transform, "BtnRight").GetComponent<Button>();
        _btnAdd = TransformHelpers.FindNest(go.transform, "BtnAdd").GetComponent<Button>();
        _btnSub = TransformHelpers.FindNest(go.transform, "BtnSub").GetComponent<Button>();
        _btnBall = TransformHelpers.FindNest(go.transform, "BtnBall").GetComponent<Toggle>();
        _imgVirtualBall = TransformHelpers.FindNest(go.transform, "ImgVirtualBall").GetComponent<Image>();
        _imgVirtualIcon = TransformHelpers.FindNest(go.transform, "ImgBtnIcon").GetComponent<Image>();
        // Each arrow click moves the model one unit along a single axis: left and down pass -1,
        // right and up pass +1.
        _btnLeft.onClick.AddListener(() =>
        {
            PlanetManager.Default.MoveX(-1);
        });
        _btnRight.onClick.AddListener(() =>
        {
            PlanetManager.Default.MoveX(1);
        });
        _btnUp.onClick.AddListener(() =>
        {
            PlanetManager.Default.MoveY(1);
        });
        _btnDown.onClick.AddListener(() =>
        {
            PlanetManager.Default.MoveY(-1);
        });

        // Each click changes scale by a fixed 0.001 step, and Sub passes the same step negated.
        _btnAdd.onClick.AddListener(() =>
        {
            PlanetManager.Default.Scale(0.001f);
        });

        _btnSub.onClick.AddListener(() =>
        {
            PlanetManager.Default.Scale(-0.001f);
        });

        // On selects state1, which shows the icon at full opacity and the texture ball. Off
        // selects state2, which dims the icon and shows the mesh ball.
        _btnBall.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                state1();
            }
            else
            {
                state2();
            }
        });
        // Setting isOn raises onValueChanged only when the value actually changes. Refresh
        // therefore calls state2 itself rather than relying on this line.
        _btnBall.isOn = false;
    }

    /// <summary>
    /// Expects the scan view to be a UIScanViewPlanet. The chain shows only the moon texture and
    /// hides the AR moon, mesh ball and galaxy before handing the status to PlanetManager.
    /// </summary>
    void showTextureBall()
    {
        var ui = ScanViewController.Default.View as UIScanViewPlanet;
        var status = ui.CurrentPlanetStatus();
        status.ShowMoonTexture().HideMoonAr().HideMeshBall().HideGalaxy();
        PlanetManager.Default.ChangeStatus(status);
    }

    /// <summary>
    /// Same pattern as showTextureBall, but the mesh ball is the one element left visible.
    /// </summary>
    void showMeshBall()
    {
        var ui = ScanViewController.Default.View as UIScanViewPlanet;
        var status = ui.CurrentPlanetStatus();
        status.HideMoonTexture().HideMoonAr().ShowMeshBall().HideGalaxy();
         PlanetManager.Default.ChangeStatus(status);
    }

    /// <summary>
    /// Restores the AR moon and hides both amend balls. Unlike the other two, it leaves the galaxy
    /// flag as it was. Used by the Back toolbar button.
    /// </summary>
    void hideAmendBall()
    {
        var ui = ScanViewController.Default.View as UIScanViewPlanet;
        var status = ui.CurrentPlanetStatus();
        status.HideMoonTexture().ShowMoonAr().HideMeshBall();

         PlanetManager.Default.ChangeStatus(status);
    }



    void state1()
    {
        // Full alpha marks the texture-ball state; state2 uses alpha 0.35 for the mesh-ball state.
        _imgVirtualBall.color = new Color(1,1,1,1);
        showTextureBall();
    }

  void  state2()
  {
        _imgVirtualBall.color = new Color(1,1,1,0.35f);
        showMeshBall();
    }


    /// <summary>
    /// Runs on each show. It resets the panel to the mesh-ball state regardless of what the toggle
    /// showed last time.
    /// </summary>
    public override void Refresh()
    {
        refreshAllText();
        var entity = EntityService.Default.CurrentEntity.Value;
        // The display package is looked up by the entity's PlanetKey. Its default assets give the
        // file name of the virtual avatar.
        var package = ArDisplayObjectService.GetDataByKey(entity.PlanetKey);
        string fileNameWithoutExtension = AssetsLoadManager2.Default.VirtualAvatarName(package.DefaultAssets());
        Sprite sprite = null;
        UnityEngine.Object[] items;
        // The asset cache is keyed by entity id plus that name. If nothing is found, or the array
        // is empty, sprite stays null and both images are cleared.
        if (AssetsLoadManager2.Default.TryGetAsset(entity.Id, fileNameWithoutExtension, out items))
        {
            if (items != null && items.Length > 0)
            {
                // Matches the exact runtime type Sprite, skipping textures or other objects stored
                // under the same name.
                sprite = items.First(i => i.GetType() == typeof(Sprite)) as Sprite;
         
            }
        }
         _imgVirtualBall.sprite = sprite;
         _imgVirtualIcon.sprite = sprite;
        _btnBall.isOn = false;
        state2();
         

        // While the scan view is scanning, all seven adjustment controls are hidden, so only the
        // toolbar remains usable.
        var scanning = ScanViewController.Default.State == ScanViewController.ViewState.Scanning;
        _btnUp.gameObject.SetActive(!scanning);
        _btnDown.gameObject.SetActive(!scanning);
        _btnLeft.gameObject.SetActive(!scanning);
        _btnRight.gameObject.SetActive(!scanning);
        _btnBall.gameObject.SetActive(!scanning);
        _btnAdd.gameObject.SetActive(!scanning);
        _btnSub.gameObject.SetActive(!scanning);
        if (scanning)
        {
            // Overrides the mesh ball that state2 just showed, so no amend ball is visible while
            // scanning.
            var ui = ScanViewController.Default.View as UIScanViewPlanet;
            var currentStatus = ui.CurrentPlanetStatus();
            PlanetManager.Default.ChangeStatus(currentStatus.HideMeshBall());
        }
     
         StartCoroutine(LocationManager.Default.viewer.Hide());

    }

    /// <summary>
    /// Back restores the AR moon and then runs the page data as a callback when it is an Action.
    /// Save commits the options, and Help opens UIHelpAmend behind a transition.
    /// </summary>
    public override void Active()
    {
        base.Active();
        ToolbarService.Show(new ToolbarItemBase[]
        {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o =>
            {
                hideAmendBall();
                if (data is Action)
                    (data as Action)();
            }),
            ToolbarItemFactory.Take<SaveToolbarItem>().SetClickEvent(o =>
            {
                save();
            }),
              ToolbarItemFactory.Take<HelpToolbarItem>().SetClickEvent(o =>
            {
                UITransitionMask.Transition(()=>
                {
                    ShowPage<UIHelpAmend>();
                     
                });
            }),
        }, Toolbar3.Style.NoText);

        // The page name includes the scan target so analytics separate views per target. WillHide
        // ends the view under the same string.
        UmengBridge.BeginPageView("UIAmendPanel" + ScanViewController.Default.ScanTarget);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void WillHide()
    {
        base.WillHide();
        UmengBridge.EndPageView("UIAmendPanel" + ScanViewController.Default.ScanTarget);
    }

    /// <summary>
    /// Only waits for EntityService to commit the current options; nothing runs after the commit.
    /// </summary>
    IEnumerator commitAndGoback()
    {
        yield return EntityService.Default.CommitOptions();
   
    }

    void save()
    {
        StartCoroutine(commitAndGoback());
    }
}
