/*
 * Toggle button that shows its state only through the alpha of its Image, keeping the color
 * channels.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToggleButtonAlpha : ToggleButtonBase
{
    /// <summary>
    /// 仅切换透明度, on表示是否显示
    /// </summary>
    [Range(0f, 1f)]
    public float onAlpha = 1f;
    [Range(0f, 1f)]
    public float offAlpha = 0.25f;
    protected override void UpdateState(bool on)
    {
        Image img = GetComponent<Image>();
        UnityEngine.Color c = img.color;
        c.a = on ? onAlpha : offAlpha;
        img.color = c;
    }
}
