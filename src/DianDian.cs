/*
 * Recolors one indicator image from the Select flag: Awake paints it once, then Update repaints
 * only when Select differs from the last value seen.
 */
using UnityEngine;
using UnityEngine.UI;

public class DianDian : MonoBehaviour
{
    public Color selectColor;
    public Color unselectColor;

    public Image imgDian;

    public bool Select;

    /// <summary>
    /// Last Select value that was painted, so the color is written only on a change.
    /// </summary>
    private bool lastSelectState;

    void Awake()
    {
        refreshColor();
    }

    void Update()
    {
        updateSelectState();
    }

    void refreshColor()
    {
        imgDian.color = Select ? selectColor : unselectColor;
    }

    void updateSelectState()
    {
        if (lastSelectState != Select)
        {
            refreshColor();

            lastSelectState = Select;
        }
    }
}
