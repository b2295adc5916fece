/*
 * A list item that checks its world x every 0.2 s. It tints its material white inside a narrow x
 * band and grey elsewhere, calling OnCenter or OnNotCenter when the tint changes. The selector
 * sets Center and OnClick; OnTap calls OnClick only when the item is centred and no message dialog
 * is showing.
 */
using UnityEngine;
using System;
using HedgehogTeam.EasyTouch;

public class SelectItem : ListView.ListViewItem
{
    private Vector3 originalScale;

    private Material mainMaterial;
    
    public bool Center { get; set; }

    public Action OnClick { get; set; }

    private bool HasMsgDialog
    {
        get { return UIMessageDialog.IsShowing; }
    }

    /// <summary>
    /// -1 at first, so the first check always applies a tint. 0 means grey and 1 means white, and
    /// repeating the same state does nothing.
    /// </summary>
    private int state = -1;

    private void Awake()
    {
        var render = GetComponent<Renderer>();
        if (render == null)
        {
          render = GetComponentInChildren<Renderer>();
        }
        mainMaterial = render.material;
        originalScale = transform.localScale;

        InvokeRepeating("checkPosition", 0, .2f);
    }

    void checkPosition()
    {
        var v = transform.position;
        // White only when 9990 < x < 10010; every other position turns grey.
        if (v.x > 9990)
        {
            if (transform.position.x < 10010)
            {
                ToWhite();
                return;
            }
        }


        ToBlack();
    }

    protected virtual void OnCenter()
    {
    }

    protected virtual void OnNotCenter()
    {
    }


    /// <summary>
    /// Scales relative to the scale captured in Awake, so repeated calls do not compound.
    /// </summary>
    public void ScaleToBig()
    {
        transform.localScale = originalScale*1.18f;
    }

    public void ScaleToOriginal()
    {
        transform.localScale = originalScale;
    }

    public void OnTap(Gesture gesture)
    {
        if (!Center)
            return;
        if (HasMsgDialog)
            return;
        if (OnClick != null)
            OnClick();
    }

    protected void ToBlack()
    {
        if (state == 0)
            return;

        mainMaterial.SetColor("_MainColor", new Color(0.6f, 0.6f, 0.6f));
        state = 0;

        OnNotCenter();
    }

    protected void ToWhite()
    {
        if (state == 1)
            return;

        mainMaterial.SetColor("_MainColor", Color.white);
        state = 1;


        OnCenter();
    }
}
