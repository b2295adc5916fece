using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggle that swaps between two images; exactly one is active.
/// </summary>
public class ToggleButtonImage : ToggleButtonBase
{
    /// <summary>
    /// 图片只显示开关状态时使用
    /// </summary>
    public Image imageOn;
    public Image imageOff;

    protected override void UpdateState(bool on)
    {
        imageOn.gameObject.SetActive(on);
        imageOff.gameObject.SetActive(!on);
    }

    /// <summary>
    /// 控制显示
    /// </summary>
    /// <param name="on">If set to <c>true</c> on.</param>
    public void SetState(bool on) 
    {
        this.on = on;
        this.UpdateState(on);
    }
}
