/*
 * Enlarges and raises the icon as it nears the list anchor; RefreshDistance, called each frame by
 * ScrollListContent1, maps distance to scale and height with SmoothStep.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectIcon : MonoBehaviour
{
    private RectTransform rectTrans;
    private float MinY;
    private const float MinScale = 0.7f;

    public float MaxDistance = 500.0f;
    public float MaxY = 76.0f;
    public float MaxScale = 1.5f;

    void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        MinY = rectTrans.anchoredPosition.y;
    }

    /// <summary>
    /// dis 250 of 500 gives rate 0.5, the SmoothStep midpoint: scale 1.1 and y halfway between MaxY
    /// and the start y saved in Awake. Distances of MaxDistance or more give scale 0.7 and the
    /// start y.
    /// </summary>
    public void RefreshDistance(float dis)
    {
        float rate = dis / MaxDistance;
        if (rate > 1.0f)
        {
            rate = 1.0f;
        }
        float scale = Mathf.SmoothStep(MaxScale, MinScale, rate);
        float cy = Mathf.SmoothStep(MaxY, MinY, rate);

        Vector2 pos = rectTrans.anchoredPosition;
        pos.y = cy;
        rectTrans.anchoredPosition = pos;

        rectTrans.localScale = Vector3.one * scale;
    }

}
