/*
 * Tappable map pointer for one LocationView. A tap resets and restarts a short scale blink, then
 * opens the shared LocationViewer for this location unless the viewer is already showing. Update
 * drives the blink with a static AnimationCurve that the first instance's Start builds once and
 * all pointers share.
 */
using DordeZo.Services;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameLocationPointer : MonoBehaviour
{
    GameObject ImgPointer;

    const float Blink_Zoom_Rate = 1.5f;
    /// <summary>
    /// Blink scale factors whose keys are placed 0.125 s apart, so the curve spans 0 to 0.75 s.
    /// </summary>
    static float[] animationSteps = new float[] { 1, 0, 1, 0.25f, 1, 0.5f, 1 };

    static GameLocationPointer LastPointer;
    static AnimationCurve blinkAnimationCurve;
    Vector3 initScale;

    bool isBlinking;
    float blinkStartTime;

    public DordeZo.Model.LocationView Location { get; set; }

    void Awake () {
	}

    void Start()
    {
        ImgPointer = transform.FindNest("ImgPointer").gameObject;
        initScale = ImgPointer.transform.localScale;

        Refresh();

        if (blinkAnimationCurve == null)
        {
            var keys = new Keyframe[animationSteps.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                // Flat tangents make each key a smooth peak or dip; for example, key 3 sits at
                // 0.375 s with value 0.25.
                var k = new Keyframe(0.125f * i, animationSteps[i])
                {
                    inTangent = 0,
                    outTangent = 0
                };
                keys[i] = k;
            }

            var curve = new AnimationCurve(keys)
            {
                preWrapMode = WrapMode.Once,
                postWrapMode = WrapMode.Once
            };
            blinkAnimationCurve = curve;
        }
    }

    public void Refresh()
    {
        
    }

    void OnMouseUpAsButton()
    {
        // Reset runs first so that Blink captures the resting scale rather than an enlarged one
        // left by an earlier blink.
        Reset();
        Blink();
        StartCoroutine(ShowOption());
    }

    IEnumerator ShowOption()
    {
        LocationViewer viewer = LocationManager.Default.viewer;

        // A tap while the viewer is showing does nothing; otherwise the viewer is hidden, and one
        // frame later it is shown for this location.
        if (viewer.IsShow)
            yield break;

        yield return viewer.Hide();
        yield return new WaitForEndOfFrame();

        yield return viewer.Show(Location, gameObject, new LocationViewerShowOptions()
        {
            max = 1,
            hideMask = true
        });
    }

    public void Hide()
    {
        LocationViewer viewer = LocationManager.Default.viewer;
        if (viewer.IsShow)
        {
            viewer.HideImmediately();
        }

        Destroy(gameObject);
    }

    void Update()
    {
        BlinkUpdate();
    }

    void Blink()
    {
        initScale = ImgPointer.transform.localScale;
        blinkStartTime = Time.time;
        isBlinking = true;
    }

    void BlinkUpdate()
    {
        if (!isBlinking)
        {
            return;
        }

        var dur = Time.time - blinkStartTime;
        var rate = blinkAnimationCurve.Evaluate(dur);
        // At 0 s the curve gives 1, so the image is 1.5 times its resting size; at 0.125 s the
        // curve gives 0 and the image shrinks to nothing.
        ImgPointer.transform.localScale = initScale * rate * Blink_Zoom_Rate;

        // Stops a little after the last key, which leaves the scale at its final evaluated value
        // until Reset runs.
        if (dur > 1.1f)
        {
            isBlinking = false;
        }
    }

    void Reset(object sender = null, EventArgs e = null)
    {
        isBlinking = false;
        ImgPointer.transform.localScale = initScale;
    }
}
