/*
 * UpdateState jumps straight to the "on" or "off" state with no transition; a click sets the
 * "turnon" or "turnoff" trigger instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftRightSwitcher : ToggleButtonImage
{
    public void TurnOnFinish()
    {
    }
    public void TurnOffFinish()
    {
    }

    protected override void UpdateState(bool on)
    {
        var anim = GetComponent<Animator>();
        anim.Play(on ? "on" : "off");
    }

    protected override void OnClickChange(bool on)
    {
        var anim = GetComponent<Animator>();
        anim.SetTrigger(on ? "turnon" : "turnoff");
    }
}
