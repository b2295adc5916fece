/*
 * Drives a horizontal scrollbar handle for a ScrollListContent, in both directions. Dragging moves
 * the handle inside its parent track, clamped between MinX and MaxX, and sends the handle's
 * left-edge offset as a fraction of track width to Content.OnScroll. OnDragEnd lets the content
 * settle. ResetSize sizes the handle to the visible share of the content, and RefreshPos maps a
 * content fraction back to a handle position.
 */
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

public class MyScrollbar : MonoBehaviour
{
    public ScrollListContent Content;
    private RectTransform handleTrans;

    private float contentWidth;

    private float ParentWidth
    {
        get
        {
            return handleTrans.parent.GetComponent<RectTransform>().rect.width;
        }
    }

    /// <summary>
    /// Canvas units per screen pixel: a 1920-wide canvas on a 960-pixel screen gives 2. Other
    /// scaler modes, or no scaler, give 1.
    /// </summary>
    private float CanvesDiviScreen
    {
        get
        {
            CanvasScaler canvas = GetComponentInParent<CanvasScaler>();
            if (canvas != null && canvas.screenMatchMode == CanvasScaler.ScreenMatchMode.MatchWidthOrHeight)
            {
                float cw = (canvas.transform as RectTransform).rect.width;
                float cs = Screen.width;
                return cw / cs;
            }
            else
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// These limits keep the whole handle inside the track: a 500 track with a 100 handle gives
    /// MinX -200 and MaxX 200.
    /// </summary>
    private float MinX
    {
        get
        {
            return -ParentWidth / 2 + handleTrans.rect.width / 2;
        }
    }

    private float MaxX
    {
        get
        {
            return ParentWidth / 2 - handleTrans.rect.width / 2;
        }
    }

    private void Awake()
    {
        var trigger = GetComponentInChildren<EasyTouchTrigger>();
        handleTrans = trigger.GetComponent<RectTransform>();
    }

    public void OnDrag(Gesture gesture)
    {
        float trans = gesture.deltaPosition.x * CanvesDiviScreen;
        float newAnchorX = handleTrans.anchoredPosition.x + trans;
        if (newAnchorX < MinX)
        {
            newAnchorX = MinX;
        }
        else if (newAnchorX > MaxX)
        {
            newAnchorX = MaxX;
        }
        handleTrans.anchoredPosition = new Vector2(newAnchorX, 0);
        // The fraction runs from 0 to (track - handle) / track, so 0 to 0.8 in the example above.
        Content.OnScroll((newAnchorX - MinX) / ParentWidth);
    }

    public void OnDragEnd(Gesture gesture)
    {
        Content.OnScrollEnd();
    }

    public void ResetSize(float width, float step)
    {
        contentWidth = width;
        // Content 1000 wide with a 200 step gives 5 steps, so the handle is a fifth of the track.
        float num = width / step;
        float pw = ParentWidth / num;
        handleTrans.sizeDelta = new Vector2(pw, handleTrans.sizeDelta.y);
    }

    public void RefreshPos(float contentPerX)
    {
        // This inverts OnDrag's mapping, with the same clamping.
        float realX = contentPerX * ParentWidth;
        float newAnchorX = MinX + realX;
        if (newAnchorX < MinX)
        {
            newAnchorX = MinX;
        }
        else if (newAnchorX > MaxX)
        {
            newAnchorX = MaxX;
        }

        handleTrans.anchoredPosition = new Vector2(newAnchorX, 0);
    }
}
