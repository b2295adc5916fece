/*
 * Fades every Text and Image under the object by scaling each one's alpha from the color captured
 * at Start. FadeIn and FadeOut activate the object and record the start time. Update then maps
 * elapsed time over Duration to a rate between 0 and 1. When the end is reached, the object is
 * deactivated after a fade-out (and left active after a fade-in) and the callback runs. Start must
 * run before any fade can show, because the color snapshots are taken there.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class UIFade : MonoBehaviour
{
    #region Public Field


    private bool IsFadeOut = true;
    public float InitAlpha = 1;
    public float Duration;


    #endregion

    #region Private Field

    private Text[] Texts = null;
    private Image[] Images = null;
    /// <summary>
    /// These hold the original colors; each frame's alpha is computed from them, so repeated fades
    /// don't compound.
    /// </summary>
    private Color[] TextColors = null;
    private Color[] ImageColors = null;
    private float CurrentStep;
    private float startTime = -1;
    #endregion
    private bool doFade = false;
    private Action callback = null;


    // Use this for initialization
    void Start()
    {
      
        Texts = transform.GetComponentsInChildren<Text>() ?? new Text[0];

        Images = transform.GetComponentsInChildren<Image>() ?? new Image[0];

        TextColors = Texts.Select(i => i.color).ToArray();

        ImageColors = Images.Select(i => i.color).ToArray();

        UpdateColors(InitAlpha);
    }

    // Update is called once per frame
    void Update ()
    {
        updateFade();

    }

    private void updateFade()
    {
        if (!doFade) return;

        float currentDuration = Time.time - startTime;

        // For example, with Duration 2 and 0.5 s elapsed, a fade-out gives rate 0.75 and a fade-in
        // gives 0.25.
        float rate = IsFadeOut ? 1 - currentDuration / Duration : currentDuration / Duration;

        rate = Mathf.Max(0, rate);

        rate = Mathf.Min(1, rate);
        
        CurrentStep = rate;

        UpdateColors(rate);


        // Once the end is reached, doFade turns off, so the deactivation and the callback happen
        // once per fade.
        if ((rate >= 1 && !IsFadeOut) ||
           (rate <= 0 && IsFadeOut))
        {
            doFade = false;

            gameObject.SetActive(!IsFadeOut);

            if (callback != null)
            {
                callback();
            }
        }
        
    }

    public void FadeOut(Action callback = null)
    {
        IsFadeOut = true;
        // The object is activated first so Update runs and drives the fade.
        gameObject.SetActive(true);

        doFade = true;
        startTime = Time.time;
        // A new FadeOut or FadeIn replaces the callback of any fade still running, so that
        // callback never fires.
        this.callback = callback;
    }

    public void FadeIn(Action callback = null)
    {
        IsFadeOut = false;

        gameObject.SetActive(true);

        doFade = true;

        startTime = Time.time;
        this.callback = callback;
    }


    void UpdateColors(float rate)
    {
        if (rate > 1)
        {
            rate = 1;
        }
        else if (rate < 0)
        {
            rate = 0;
        }

        for (int i = 0; i < Images.Length; i++)
        {
            var color = ImageColors[i];
            // The new alpha is the original alpha times the rate, so 0.8 at rate 0.5 gives 0.4.
            var alpha = color.a * rate;
            Images[i].color = new Color(color.r, color.g, color.b, alpha);
        }


        for (int i = 0; i < Texts.Length; i++)
        {
            var color = TextColors[i];
            var alpha = color.a * rate;
            Texts[i].color = new Color(color.r, color.g, color.b, alpha);
        }

	}

}
