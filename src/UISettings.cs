using System;
using DordeZo;
using UnityEngine;

/// <summary>
/// Settings page: background music on or off, and the app language, Chinese or English, each on a
/// LeftRightSwitcher (the language switch is on for English). Both are saved through
/// OptionsService; a new language also reloads the text table. A back button on the toolbar closes
/// the page through the transition mask and then calls the action the page was shown with, so the
/// page before it can follow the changed options.
/// </summary>
public class UISettings : TTUIPage
{
    private const string Chinese = "zh-Hans";
    private const string English = "en";

    private LeftRightSwitcher switchMusic;
    private LeftRightSwitcher switchLanguage;

    public UISettings() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UISettings";
    }

    public override void Awake(GameObject go)
    {
        switchMusic = TransformHelpers.FindCompOn<LeftRightSwitcher>(go.transform, "SwitchMusic");
        switchLanguage = TransformHelpers.FindCompOn<LeftRightSwitcher>(go.transform, "SwitchLanguage");

        switchMusic.OnClick = (bool on) =>
        {
            OptionsService.Default.SetMusicOpt(on);
        };
        switchLanguage.OnClick = (bool on) =>
        {
            setLanguage(on ? English : Chinese);
        };
    }

    /// <summary>
    /// The switches show the saved options without playing their transitions.
    /// </summary>
    public override void Refresh()
    {
        switchMusic.SetState(OptionsService.Default.MusicOpt);
        switchLanguage.SetState(OptionsService.Default.Language == English);
        showToolbar();
    }

    protected virtual void showToolbar()
    {
        ToolbarService.Show(new ToolbarItemBase[] {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o =>
            {
                UITransitionMask.Transition(close);
            }),
            ToolbarItemFactory.Take<NullToolbarItem>()
        }, Toolbar3.Style.NoText);
    }

    private void close()
    {
        Action callback = data as Action;
        ClosePage(this);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Saves a language that differs from the current one and loads its text table on the
    /// dispatcher, so the change finishes even if the page closes first.
    /// </summary>
    private void setLanguage(string lang)
    {
        if (lang == OptionsService.Default.Language)
        {
            return;
        }
        OptionsService.Default.SetLanguage(lang);
        UnityMainThreadDispatcher.Instance().StartCoroutine(TextService.ChangeLanguage(TextService.CurrentLangeTable));
    }
}
