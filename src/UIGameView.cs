/*
 * Drives the screen for a timed multiple-choice game handed in as a QuestionGame through page
 * data. Refresh subscribes to the game's events, dropping handlers from any earlier game, then
 * redraws the toolbar, panel visibility and current question. A per-frame Update, fed by the
 * root's EventBehaviour, shows the remaining time as text and as a bar width. Tapping an option
 * stops the game's tick, plays that option's animation and then reports the choice. Game events
 * refresh visibility or the question, and the end event hides the options and unsubscribes.
 */
using System;
using System.Collections;

using DG.Tweening;
using DordeZo;
using DordeZo.Model;
using DordeZo.Model.Game;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UIGameView : TTUIPage
{
    GameObject ProgressBar;
    GameObject OptionsGroup;
    GameObject Remaining;

    GameObject Time1;
    GameObject Time2;
    /// <summary>
    /// One entry per child of OptionsGroup, in child order; the array index is the option index
    /// passed to MakeChoose and used into question.options.
    /// </summary>
    GameObject[] options;
    EventBehaviour EventDelegate;

    private QuestionGame game = null;
    /// <summary>
    /// Blocks a second tap from starting while an option animation is still running.
    /// </summary>
    private bool choosed = false;

    TitleToolbarItem title;

    public UIGameView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal,
        UIFillMode.TopAndBottom)
    {
        uiPath = "ui2/UIGameView";
    }

    public override FillStruct FillColor()
    {
        FillStruct color = new FillStruct();
        color.top = new Color32(15, 15, 15, 255);
        color.bottom = new Color32(15, 15, 15, 255);

        return color;
    }


    public override void Awake(GameObject go)
    {
        EventDelegate = go.GetComponent<EventBehaviour>();
        // Update is attached to the root object's EventBehaviour OnUpdate event, which is how this
        // page receives per-frame calls.
        EventDelegate.OnUpdate += Update;

        ProgressBar = TransformHelpers.FindNest(go.transform, "ProgressBar").gameObject;
        ProgressBar.SetActive(false);

        Remaining = TransformHelpers.FindNest(go.transform, "Remaining").gameObject;

        Time1 = TransformHelpers.FindNest(Remaining.transform, "Time1").gameObject;
        Time1.SetActive(true);

        Time2 = TransformHelpers.FindNest(Remaining.transform, "Time2").gameObject;
        Time2.SetActive(false);

        OptionsGroup = TransformHelpers.FindNest(go.transform, "OptionsGroup").gameObject;
        OptionsGroup.SetActive(false);

        var optionsCount = OptionsGroup.transform.childCount;
        options = new GameObject[optionsCount];
        for (var i = 0; i < optionsCount; i++)
        {
            // The loop variable is copied so each listener captures its own index rather than the
            // final value of i.
            var index = i;
            options[i] = OptionsGroup.transform.GetChild(i).gameObject;
            Button b = options[i].transform.GetComponent<Button>();
            b.onClick.AddListener(() =>
            {
                StartCoroutine(clickOption(index));
            });
        }
        // The title item is taken once and reused in every toolbar built by Refresh, so
        // RefreshQuestion can update its text.
        title = ToolbarItemFactory.Take<TitleToolbarItem>() as TitleToolbarItem;
    }


    /// <summary>
    /// Stops the tick before the animation so the clock does not run while it plays. MakeChoose
    /// runs only after the animation finishes, and then choosed is cleared.
    /// </summary>
    IEnumerator clickOption(int index)
    {
        if (choosed == false)
        {
            choosed = true;
            var game = data as QuestionGame;
            game.StopTick();
            OptionAnimation anim = options[index].transform.GetComponent<OptionAnimation>();
            yield return StartCoroutine(anim.Play());
            game.MakeChoose(index);
            choosed = false;
        }
    }


    private void Update()
    {
        var game = data as QuestionGame;
        if (game == null)
        {
            return;
        }
        // Once less than half of TotalTime remains, the display switches from Time1 to Time2.
        if (game.RemainTime < QuestionGame.TotalTime / 2f)
        {
            Time1.SetActive(false);
            Time2.SetActive(true);
            Time2.GetComponent<Text>().text = Time2String(game.RemainTime);
        }
        else
        {
            Time1.SetActive(true);
            Time2.SetActive(false);
            Time1.GetComponent<Text>().text = Time2String(game.RemainTime);
        }

        var parentWidth = Remaining.transform.parent.GetComponent<RectTransform>().rect.width;
        // The bar width is proportional to the time left; with a parent 600 wide and half the time
        // remaining, the width is 300.
        var newWidth = parentWidth * game.RemainTime / QuestionGame.TotalTime;
        Remaining.transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
    }

    /// <summary>
    /// Input is milliseconds; 75500 gives 75 seconds, then 1 minute and 15 seconds, formatted as
    /// "01:15".
    /// </summary>
    String Time2String(float time)
    {
        var seconds = Mathf.Floor(time / 1000);
        var minutes = Mathf.Floor(seconds / 60);
        seconds = seconds % 60;
        return (minutes < 10 ? "0" : string.Empty) + minutes + ":" + (seconds < 10 ? "0" : string.Empty) + seconds;
    }

    void OnGameChoose(object sender, EventArgs e)
    {
        RefreshActive();
    }

    /// <summary>
    /// Refreshes only while the game is ticking; a change to not ticking does not update the panels
    /// here.
    /// </summary>
    void OnGameTickChange(object sender, EventArgs e)
    {
        if (game.ticking)
        {
            RefreshActive();
        }
    }

    void OnGameEnd(object sender, EventArgs e)
    {
        OptionsGroup.SetActive(false);
        DisposeGame();
    }

    void OnGameQuestionChange(object sender, EventArgs e)
    {
        RefreshQuestion();
    }

    /// <summary>
    /// Returns early when no game is attached. Otherwise it removes all four handlers so a finished
    /// or replaced game no longer calls into this page.
    /// </summary>
    void DisposeGame()
    {
        if (game == null)
            return;
        game.OnQuestionChange -= OnGameQuestionChange;
        game.OnChoose -= OnGameChoose;
        game.OnEnd -= OnGameEnd;
        game.OnTickChange -= OnGameTickChange;
        game = null;
    }

    /// <summary>
    /// Does nothing without data. data is expected to be a QuestionGame.
    /// </summary>
    public override void Refresh()
    {
        if (data == null)
        {
            return;
        }

        var game = data as QuestionGame;
        var question = game.currentQuestion;

        // Compares by reference: re-showing with the same game keeps the existing subscriptions
        // instead of adding the handlers twice.
        if (this.game != game)
        {
            DisposeGame();
            this.game = game;
            this.game.OnQuestionChange += OnGameQuestionChange;
            this.game.OnTickChange += OnGameTickChange;
            this.game.OnChoose += OnGameChoose;
            this.game.OnEnd += OnGameEnd;
        }

        ToolbarService.Show(new ToolbarItemBase[]
        {
            ToolbarItemFactory.Take<BackToolbarItem>().SetClickEvent(o =>
            {

            }),
            title,
            ToolbarItemFactory.Take<NullToolbarItem>()
        }, Toolbar3.Style.NoText);

        RefreshActive();
        RefreshQuestion();
    }

    void RefreshQuestion()
    {
        var question = game.currentQuestion;
        if (question == null)
            return;
        // The title shows the count of the game's questions list, for example "MISSION 3" for
        // three entries.
        title.SetText("MISSION " + game.questions.Count);
        // Loops over the option slots, so question.options needs at least as many entries as
        // OptionsGroup has children. Each slot is told whether it holds answerIndex.
        for (int i = 0; i < options.Length; i++)
        {
            TransformHelpers.FindNest(options[i].transform, "OptionText").GetComponent<Text>().text = question.options[i].name;
            OptionAnimation anim = options[i].transform.GetComponent<OptionAnimation>();
            anim.SetAnswer(i == question.answerIndex);
        }
    }

    /// <summary>
    /// The progress bar stays visible in both branches; only the options group depends on whether
    /// the game is ticking.
    /// </summary>
    void RefreshActive()
    {
        if (game == null)
        {
            return;
        }
        if (game.ticking)
        {
            ProgressBar.SetActive(true);
            OptionsGroup.SetActive(true);
        }
        else
        {
            ProgressBar.SetActive(true);
            OptionsGroup.SetActive(false);
        }
    }
}
