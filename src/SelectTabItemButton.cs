/*
 * Tab button that recolors its round image, name and count when its on state changes, and sets the
 * count and name text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectTabItemButton : ToggleButtonBase
{
    public Color TextOn;
    public Color TextOff;

    public Color NumOn;
    public Color NumOff;

    public Image imgRound;

    public Text txtNum;
    public Text txtName;



    /// <summary>
    /// The round image takes the text colors, not the number colors.
    /// </summary>
    protected override void UpdateState(bool on)
    {
        imgRound.color = on ? TextOn : TextOff;
        txtName.color = on ? TextOn : TextOff;
        txtNum.color = on ? NumOn : NumOff;
    }

    public void SetNum(int num)
    {
        // Concatenation with string.Empty turns the int into text.
        txtNum.text = string.Empty + num;
    }

    public void SetName(string name)
    {
        // Concatenation with string.Empty turns a null name into an empty string.
        txtName.text = string.Empty + name;
    }
}
