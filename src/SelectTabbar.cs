/*
 * Keeps one tab button selected: clicks go through refreshBtns, which turns the other buttons off,
 * records selectedIndex and raises onTabChange. SetNumber shows a count per tab, disables empty
 * tabs and moves the choice to the next tab when the selected one empties.
 */
using UnityEngine;
using System;

public class SelectTabbar : MonoBehaviour
{
    //建议不要扩展 Tab
    public const int Tab_Paper = 0;
    public const int Tab_Model = 1;
    public const int Tab_Other = 2;

    public SelectTabItemButton[] buttons;

    public Action<int> onTabChange;

    private int selectedIndex;

    void Start()
    {
        // selectedIndex starts at 0, matching this default tab.
        SetDefault(0);
        for (int i = 0; i < buttons.Length; ++i)
        {
            var btn = buttons[i];
            // Copies i so each handler keeps its own index; the lambdas would otherwise share the
            // loop variable.
            int myI = i;
            btn.OnClick = (bool on) =>
            {
                refreshBtns(myI);
            };
        }
    }

    /// <summary>
    /// onTabChange fires before selectedIndex is updated, and the chosen button itself is left as
    /// it is.
    /// </summary>
    private void refreshBtns(int index, bool execEvent = true)
    {

        for (int i = 0; i < buttons.Length; ++i)
        {
            if (i == index)
            {
                if (execEvent && onTabChange != null)
                {
                    onTabChange(index);
                }
                selectedIndex = index;
            }
            else
            {
                var btn = buttons[i];
                btn.SetOn(false, false);
            }
        }
    }

    public void SetDefault(int index)
    {
        buttons[index].SetOn(true, true);
    }

    /// <summary>
    /// Changes the selection without raising onTabChange.
    /// </summary>
    public void SetSelect(int index)
    {
        buttons[index].SetOn(true, false);
        refreshBtns(index, false);
    }

    public void SetNumber(int tabIndex, int num)
    {
        var btn = buttons[tabIndex];
        btn.SetNum(num);

        if (num == 0)
        {
            btn.isEnable = false;
            if (tabIndex == selectedIndex)
            {
                // Wraps around: with three tabs, emptying selected tab 2 selects tab 0.
                int anchor = (selectedIndex + 1) % buttons.Length;
                SetDefault(anchor);
            }
        }
        else
        {
            btn.isEnable = true;
        }
    }

    public void SetName(int tabIndex, string name)
    {
        var btn = buttons[tabIndex];
        btn.SetName(name);
    }
}
