/*
 * Pop-up dialog for the question game that shows either a start panel or a result panel, chosen by
 * DialogData.mode. Both OK buttons set isOK before hiding. Cancel hides directly, so the caller's
 * closeCallback receives true for OK and false for cancel. Active clears isOK, plays the scale-in
 * animation and raises the static IsShowing flag. Hide reports the result, plays scale-out and
 * lowers the flag.
 */
using System;
using DG.Tweening;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;

public class UIGameDialog : TTUIPage
{
    /// <summary>
    /// Static, so it is shared across instances. It is true from Active until Hide.
    /// </summary>
    public static bool IsShowing = false;
    private GameObject startContent;
    private GameObject endContent;
    private Button startButton;
    private Button retryButton;
    private Button cancelButton;
    private Text rightNum;
    private Text maxRightNum;
    private Text appellationText;
    /// <summary>
    /// Only the exact string "start" selects the start panel; any other mode, such as "end" or
    /// "Start", shows the result panel with the score fields.
    /// </summary>
    public class DialogData
    {
        public string mode = "start";
        public int rightNum = 0;
        public int maxRightNum = 0;
        public string appellation = string.Empty;
        public Action<bool> closeCallback = null;
    }
    protected Animator anim;

    public UIGameDialog() : base(UIType.PopUp, UIMode.DoNothing, UICollider.Normal,
        UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIGameDialog";
    }

    public override void Awake(GameObject go)
    {
        anim = go.GetComponent<Animator>();
        startContent = TransformHelpers.FindNest(go.transform, "StartContent").gameObject;
        startContent.SetActive(false);

        endContent = TransformHelpers.FindNest(go.transform, "EndContent").gameObject;
        endContent.SetActive(false);

        rightNum = TransformHelpers.FindNest(endContent.transform, "RightNum").GetComponent<Text>();
        maxRightNum = TransformHelpers.FindNest(endContent.transform, "MaxRightNum").GetComponent<Text>();
        appellationText = TransformHelpers.FindNest(endContent.transform, "Appellation").GetComponent<Text>();

        startButton = TransformHelpers.FindNest(startContent.transform, "BtnOk").GetComponent<Button>();
        // Listeners are cleared first so each button keeps exactly one handler from this page,
        // even if Awake runs again.
        startButton.onClick.RemoveAllListeners();
        startButton.onClick.AddListener(On_OkClick);

        retryButton = TransformHelpers.FindNest(endContent.transform, "BtnOk").GetComponent<Button>();
        retryButton.onClick.RemoveAllListeners();
        retryButton.onClick.AddListener(On_OkClick);

        cancelButton = TransformHelpers.FindNest(go.transform, "BtnCancel").GetComponent<Button>();
        cancelButton.onClick.RemoveAllListeners();
        cancelButton.onClick.AddListener(Hide);
    }

    /// <summary>
    /// Reset to false in Active, so a dialog closed with Cancel reports false.
    /// </summary>
    bool isOK = false;
    void On_OkClick()
    {
        isOK = true;
        Hide();
    }



    public override void Refresh()
    {
     
        // data must be a DialogData; there is no null check here or in Hide.
        DialogData myData = data as DialogData;
        if (myData.mode == "start")
        {
            startContent.SetActive(true);
            endContent.SetActive(false);
        }
        else
        {
            startContent.SetActive(false);
            endContent.SetActive(true);
            rightNum.text = myData.rightNum.ToString();
            maxRightNum.text = myData.maxRightNum.ToString();
            // The appellation is placed between the texts with ids 184 and 185.
            appellationText.text = TextService.TxtById(184) + myData.appellation + TextService.TxtById(185);
        }
       
    }

    public override void Active()
    {
        base.Active();
        anim.Play("scaleIn");
        UIGameDialog.IsShowing = true;

        isOK = false;
    }

    /// <summary>
    /// The callback runs before the scale-out and base.Hide, so it sees the final isOK while the
    /// dialog is still marked as showing.
    /// </summary>
    public override void Hide()
    {
    
        DialogData myData = data as DialogData;
        if (myData.closeCallback != null)
        {
            myData.closeCallback(isOK);

        }
        anim.Play("scaleOut");
        base.Hide();
        UIGameDialog.IsShowing = false;
      
    }
}
