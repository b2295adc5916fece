/*
 * Fills and animates a dialog with an icon, a title, a message and two buttons. Awake finds the
 * child parts by name and maps each icon kind to an image, so Show works only after Awake. Show
 * copies a MessageData into those parts and hides any part whose text is null or empty. Enabling
 * the object plays "scaleIn". PlayClose plays "scaleOut". OnCloseDone raises OnCloseDoneEvent for
 * listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour
{
    public enum IconType
    {
        None,
        Success,
        Fail,
        Question,
        Warning,
    }

    /// <summary>
    /// One dialog's contents; a null or empty string hides its element, and a null callback makes
    /// its button do nothing.
    /// </summary>
    public class MessageData
    {
        public IconType icon;
        public string title;
        public string content;
        public string btnLeft;
        public string btnRight;
        public Action btnLeftCallback;
        public Action btnRightCallback;
    }

    public delegate void CloseEventDelegate();

    public event CloseEventDelegate OnCloseDoneEvent;

    /// <summary>
    /// Child parts found once in Awake from fixed names; a missing child throws there.
    /// </summary>
    MessageDialogIcon icon;
    Text title;
    Text content;
    Button left;
    Button right;
    Animator anim;

    void Awake()
    {
        icon = TransformHelpers.FindNest(transform, "ImgIcon").GetComponent<MessageDialogIcon>();
        title = TransformHelpers.FindNest(transform, "TxtTitle").GetComponent<Text>();
        content = TransformHelpers.FindNest(transform, "TxtMsg").GetComponent<Text>();
        left = TransformHelpers.FindNest(transform, "BtnOk").GetComponent<Button>();
        right = TransformHelpers.FindNest(transform, "BtnCancel").GetComponent<Button>();

        anim = GetComponent<Animator>();
        // None maps to null, but showIcon returns before reading the map for None.
        iconMap = new Dictionary<IconType, Image>()
        {
            {IconType.None, null},
            {IconType.Success, icon.imgOk},
            {IconType.Fail, icon.imgFail},
            {IconType.Question, icon.imgQuestion},
            {IconType.Warning, icon.imgWarning},
        };
    }

    Dictionary<IconType, Image> iconMap;

    /// <summary>
    /// None hides the whole icon holder; any other kind shows that one image and hides the rest.
    /// </summary>
    void showIcon(MessageData data)
    {
        if (data.icon == IconType.None)
        {
            icon.gameObject.SetActive(false);
            return;
        }

        icon.gameObject.SetActive(true);
        var iconObj = iconMap[data.icon];
        icon.Show(iconObj);
    }

    void showTitle(MessageData data)
    {
        var txt = data.title;
        title.text = txt;
        title.gameObject.SetActive(!string.IsNullOrEmpty(txt));
    }

    void showContent(MessageData data)
    {
        var txt = data.content;
        content.text = txt;
        content.gameObject.SetActive(!string.IsNullOrEmpty(txt));
    }

    /// <summary>
    /// Prepending string.Empty turns a null label into an empty string. Removing the old listeners
    /// keeps the callback of an earlier Show from firing on a reused dialog.
    /// </summary>
    void fillButton(Button btn, string txt, Action cb)
    {
        btn.GetComponentInChildren<Text>(true).text = string.Empty + txt;
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            if (cb != null)
            {
                cb();
            }
        });
        // Hidden when the label is null or empty, even if a callback was given.
        btn.gameObject.SetActive(!string.IsNullOrEmpty(txt));
    }

    void showButtons(MessageData data)
    {
        var l = data.btnLeft;
        var r = data.btnRight;
        var lcb = data.btnLeftCallback;
        var rcb = data.btnRightCallback;

        fillButton(left, l, lcb);
        fillButton(right, r, rcb);
    }

    /// <summary>
    /// Later calls replace all text, icons and button callbacks from the previous call.
    /// </summary>
    public void Show(MessageData data)
    {
        showIcon(data);
        showTitle(data);
        showContent(data);
        showButtons(data);
    }

    void OnEnable()
    {
        anim.Play("scaleIn");
    }

    public void PlayClose()
    {
        anim.Play("scaleOut");
    }

    public void OnCloseDone()
    {
        if (OnCloseDoneEvent != null)
        {
            OnCloseDoneEvent();
        }
    }
}
