/*
 * Shows a loading page whose Refresh starts a coroutine that waits on several services in turn,
 * then moves to UISelectTarget3 through the transition mask. Active and WillHide bracket a fixed
 * page view.
 */
using System.Collections;
using DG.Tweening;
using DordeZo;
using DordeZo.Services;

public class UILoading : TTUIPage
{
    private System.DateTime enterTime;
    public UILoading() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal, UIFillMode.None)
    {
        uiPath = "ui2/UILoading";
    }
    
    public override void Awake(UnityEngine.GameObject go)
    {
        enterTime = System.DateTime.Now;
    }

    public override void Refresh()
    {
        StartCoroutine(GotoNextPage());
    }

    private int ShowTime
    {
        get
        {
            var now = System.DateTime.Now;
            return (now - enterTime).Seconds;
        }
    }
    
    /// <summary>
    /// Waits in order for options to reach Succeed (no other state ends this wait), for pending
    /// tables to reach zero, for the token state to leave Waiting, and for fonts; an invalid token
    /// adds a one-second pause.
    /// </summary>
    IEnumerator GotoNextPage()
    {
        yield return new UnityEngine.WaitUntil(() =>OptionsService.Default.LoadState == ServiceState.Succeed);

        yield return new UnityEngine.WaitUntil(() => TableService.WaitLoadTableCounter == 0);
        
        yield return new UnityEngine.WaitUntil(() => OpenIdService.Default.TokenState != ServiceState.Waiting);
        if (!OpenIdService.Default.CheckAppToken())
        {
            yield return new UnityEngine.WaitForSeconds(1);
        }

        yield return new UnityEngine.WaitUntil(()=> DordeZo.Services.FontService.Default.LoadFinish);
        UITransitionMask.Transition(()=> ShowPage<UISelectTarget3>());
    }

    public override void Active()
    {
        base.Active();
        UmengBridge.BeginPageView("UILoading");
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void WillHide()
    {
        base.WillHide();
        UmengBridge.EndPageView("UILoading");
    }
}
