/*
 * Counts frames and elapsed time in Update. Once more than fpsMeasuringDelta seconds have passed,
 * it stores the average frame rate and restarts the count, and OnGUI draws the last value near the
 * top centre.
 */
using UnityEngine;

public class showFPS : MonoBehaviour
{
    private float timePassed;//累计帧数所用的时间
    private int passed_FrameCount;//累计的帧数
    private float current_FPS;//当前帧数

    //测量帧率时长
    public float fpsMeasuringDelta = 1.0f;

    // Use this for initialization
    void Start()
    {
        timePassed = 0.0f;
    }


    void Update()
    {
        //计算帧数
        passed_FrameCount += 1;

        timePassed += Time.deltaTime;
        // For example, 61 frames over 1.01 s gives about 60.4; the display shows 0 until the first
        // window closes.
        if (timePassed > fpsMeasuringDelta)
        {
            //计算出这一段时间内的平均帧数
            current_FPS = passed_FrameCount / timePassed;

            //计算下一段的帧率所需
            timePassed = 0;
            passed_FrameCount = 0;

        }
    }


    //显示帧率
    void OnGUI()
    {
        GUIStyle fontStyle = new GUIStyle();
        fontStyle.normal.background = null;
        fontStyle.normal.textColor = new Color(1.0f, 0.5f, 0.0f);//字体颜色
        fontStyle.fontSize = 80;//字体大小
        GUI.Label(new Rect(Screen.width / 2 - 80, 0, 400, 400), "FPS: " + current_FPS, fontStyle);
    }

}
