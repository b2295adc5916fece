/*
 * Shows a pop-up message built from a Message object passed as page data: content text, an
 * optional dimming mask, a background chosen by message type, an optional progress bar and up to
 * two buttons. Refresh applies all of this to widgets found once in Awake. When a progress
 * function is given, Refresh starts a coroutine that polls it until it reports completion.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class UIMessager : TTUIPage
{

    /// <summary>
    /// Describes one button: its label, the color applied to the button's Image, and the action run
    /// on click.
    /// </summary>
    public class MessageButton
    {
        public System.Action Callback { set; get; }
        public string Text { set; get; }
        public Color Color { set; get; }
    }

    public class Message
    {
        public List<MessageButton> Buttons { set; get; }
        public string Content { set; get; }
        public bool ShowMask { set; get; }
        public DordeZo.MessageType MessageType { set; get; }
        /// <summary>
        /// Optional. When set, it is polled each frame, and a value of 1 or more means done.
        /// </summary>
        public Func<float> Progress { set; get; }
    }


    public UIMessager() :
        base(UIType.PopUp, UIMode.DoNothing, UICollider.Normal)
    {
        uiPath = "ui/UIMessager";

    }

    GameObject Mask;
    VerticalLayoutGroup FrameLayoutGroup;
    Text TxtContent;

    GameObject BtnObjCancel;
    GameObject BtnObjOK;
    Button BtnCancel;
    Button BtnOK;
    Text TxtCancel;
    Text TxtOK;

    MessagerFrameBackground FrameBgSwitcher;

	GameObject ProgressBarObject;
	Slider ProgressBar;

    public override void Awake(GameObject go)
    {
        Transform root = go.transform;
        Mask = TransformHelpers.FindNest(root, "Mask").gameObject;

        FrameLayoutGroup = TransformHelpers.FindCompOn<VerticalLayoutGroup>(root, "Frame");
        TxtContent = TransformHelpers.FindCompOn<Text>(root, "TxtContent");

        BtnObjCancel = TransformHelpers.FindNest(root, "BtnCancel").gameObject;
        BtnCancel = BtnObjCancel.GetComponent<Button>();

        BtnObjOK = TransformHelpers.FindNest(root, "BtnOK").gameObject;
        BtnOK = BtnObjOK.GetComponent<Button>();

        TxtCancel = TransformHelpers.FindCompOn<Text>(root, "TxtCancel");
        TxtOK = TransformHelpers.FindCompOn<Text>(root, "TxtOK");

        FrameBgSwitcher = TransformHelpers.FindCompOn<MessagerFrameBackground>(root, "Frame");

		ProgressBarObject = TransformHelpers.FindNest(root, "ProgressBar").gameObject;
		ProgressBar = TransformHelpers.FindCompOn<Slider>(root, "ProgressBar");
    }

	Message CurrentMessage{
		get{
			return data as Message;
		}
	}

    /// <summary>
    /// The same widgets are reused for every message, so each Refresh overwrites the fields that
    /// the previous message set.
    /// </summary>
    public override void Refresh()
    {
		var msg = CurrentMessage;
        if (msg == null)
        {
            DordeZo.Services.LoggerService.Error("No message to show");
            return;
        }

        Mask.SetActive(msg.ShowMask);
        TxtContent.text = msg.Content;

        FrameBgSwitcher.MessageType = msg.MessageType;

		if (msg.Progress != null) {
			ProgressBarObject.SetActive(true);
			StartCoroutine(UpdateProgress(msg));
		}else{
			ProgressBarObject.SetActive(false);
		}

		var btns = msg.Buttons;
        // With no buttons, the frame's bottom padding drops to 100 and both buttons are hidden;
        // with any buttons it is 300.
        if (btns == null || btns.Count == 0)
        {
            FrameLayoutGroup.padding.bottom = 100;
            BtnObjCancel.SetActive(false);
            BtnObjOK.SetActive(false);
        }
        else
        {
            FrameLayoutGroup.padding.bottom = 300;

            // The first entry always maps to the OK widget and the second to Cancel, and any
            // further entries are ignored. Listeners are cleared before adding, so callbacks from
            // earlier messages do not also fire. For example, a single button gives OK only, and
            // the else branch hides Cancel.
            if (btns.Count > 0)
            {
                var btn = btns[0];
                BtnObjOK.SetActive(true);
                TxtOK.text = btn.Text;
                BtnObjOK.GetComponent<Image>().color = btn.Color;
                BtnOK.onClick.RemoveAllListeners();
                BtnOK.onClick.AddListener(() =>
                {
                    btn.Callback();
                });
            }

            if (btns.Count > 1)
            {
                var btn = btns[1];
                BtnObjCancel.SetActive(true);
                TxtCancel.text = btn.Text;
                BtnObjCancel.GetComponent<Image>().color = btn.Color;
                BtnCancel.onClick.RemoveAllListeners();
                BtnCancel.onClick.AddListener(() =>
                {
                    btn.Callback();
                });
            }else{
				BtnObjCancel.SetActive(false);
			}
        }
    }

	/// <summary>
	/// Each pass writes the current value into the slider and yields, which waits one frame. The
	/// loop ends after a value of 1 or more has been written, so the bar is left full.
	/// </summary>
	IEnumerator UpdateProgress(Message message){
		while(true){
			var percent = message.Progress();
			ProgressBar.value = percent;
			if( percent >= 1.0f ){
				break;
			}
			yield return percent;
		}
	}
}
