using System;
using UnityEngine;

/// <summary>
/// Full-screen pop-up that covers a page change. Transition shows the TransitionMask view and plays
/// its animation; the action runs when the screen is fully covered (OnTransition) and the mask
/// closes when the animation ends (OnEnd). Actions asked for while a transition plays run at the
/// next covered moment.
/// </summary>
public class UITransitionMask : TTUIPage
{
    private TransitionMask mask;
    private Action pending;
    private bool playing = false;

    public UITransitionMask() : base(UIType.PopUp, UIMode.DoNothing, UICollider.Normal)
    {
        uiPath = "ui2/UITransitionMask";
    }

    public static void Transition(Action action)
    {
        ShowPage<UITransitionMask>(action);
    }

    public override void Awake(GameObject go)
    {
        mask = go.GetComponent<TransitionMask>();
        mask.OnTransition += onTransition;
        mask.OnEnd += onEnd;
    }

    /// <summary>
    /// Queues the action this show was given and starts the animation unless it is already
    /// playing.
    /// </summary>
    public override void Refresh()
    {
        pending += data as Action;
        data = null;
        if (!playing)
        {
            playing = true;
            mask.Play();
        }
    }

    private void onTransition()
    {
        Action action = pending;
        pending = null;
        if (action != null)
        {
            action();
        }
    }

    private void onEnd()
    {
        playing = false;
        // An action queued after the covered moment gets a transition of its own.
        if (pending != null)
        {
            playing = true;
            mask.Play();
            return;
        }
        ClosePage(this);
    }
}
