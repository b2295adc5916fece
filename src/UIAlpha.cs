/*
 * Fades the alpha of the Image on this object along alphaCurve, after an optional delay, then runs
 * a callback. Play stops any running fade and restores the remembered color first. The coroutine
 * then records the Image's current color as the base and scales its alpha each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAlpha : MonoBehaviour
{
    //设置UI控件的透明度 动画曲线
    //设置ui控件透明度的动画 曲线

    public int repeatTime = 0;
    public AnimationCurve alphaCurve;

    public bool autoStart = false;

    public float timeClamp = 1;

    private Color baseColor;
    void Start()
    {
        if (autoStart)
        {
            Play(0);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play(float waitForSeconds = 0, System.Action callBack = null)
    {
        Stop();
        StartCoroutine(StartPlay(waitForSeconds, callBack));
    }
    public void Stop()
    {
        StopAllCoroutines();
        // baseColor stays Color.clear until a fade has started once, so Stop before any Play
        // leaves the Image as it is.
        if (!baseColor.Equals(Color.clear))
        {
            transform.GetComponent<Image>().color = baseColor;
        }
    }
    IEnumerator StartPlay(float waitForSeconds = 0, System.Action callBack = null)
    {
        yield return new WaitForSeconds(waitForSeconds);
        var img = transform.GetComponent<Image>();
        baseColor = img.color;
        var startTime = Time.time;
        float value_X = 0;
        float value_Y = 0;
        // With repeatTime 0 or less the loop never ends and the callback never runs.
        while (repeatTime <= 0 || value_X < repeatTime)
        {
            // Curve time is elapsed seconds divided by timeClamp; with timeClamp 2 and repeatTime
            // 3 the loop ends after about 6 seconds.
            value_X = (Time.time - startTime) / timeClamp;
            value_Y = alphaCurve.Evaluate(value_X);
            UpdateColor(value_Y);
            yield return 0;
        }
        if (callBack != null)
        {
            callBack();
        }
    }
    void UpdateColor(float rate)
    {
        var a = baseColor.a * rate;
        transform.GetComponent<Image>().color = new Color(baseColor.r, baseColor.g, baseColor.b, a);
    }
}
