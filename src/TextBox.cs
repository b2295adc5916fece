/*
 * Panel that the user drags, taps or swipes between a collapsed height and an expanded height,
 * with its content text scrollable while open. Pointer handlers and a static EasyTouch swipe
 * listener all end in callDockUp or callDockDown, which tween the panel's sizeDelta with DOTween
 * and switch EasyTouch UI compatibility, saving the previous setting on the way up and restoring
 * it on the way down. Update runs a per-frame text snap-back tween and fades and rotates the
 * ImgTips indicator by how far the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

public class TextBox : MonoBehaviour
{
    /// <summary>
    /// MinHeight is the collapsed height and the lower clamp in move; DragValue is the pointer
    /// travel that separates a deliberate drag from a small one.
    /// </summary>
    public float MinHeight;
    public float MaxHeightSub;
    public float MaxTextHeightSub;
    public float DragValue;
    public QText TxtTitle;
    public QText TxtContent;
    public Mask ContentMask;
    public Image ImgTips;

    private float AreaHeight
    {
        get
        {
            return trans.parent.parent.GetComponent<RectTransform>().rect.height;
        }
    }
    public float MaxHeight
    {
        get
        {
            return AreaHeight - MaxHeightSub;
        }
    }
    /// <summary>
    /// Example: with an area of 1000, MaxHeightSub 100 and MaxTextHeightSub 150, MaxHeight is 900
    /// and MaxTextHeight is 750.
    /// </summary>
    public float MaxTextHeight
    {
        get
        {
            return MaxHeight - MaxTextHeightSub;
        }
    }
    private float ContentTextHeight
    {
        get
        {
            return TxtContent.preferredHeight;
        }
    }

    // 文本距离最大化高度的的剩余空间， 通常已经内容为几行显示时为0 
    private float HeightSub
    {
        get
        {
            // Zero whenever the text fills or overflows its area; callDockUp uses that to decide
            // EasyTouch UI compatibility.
            if (ContentTextHeight >= MaxTextHeight) 
            {
                return 0;
            }
            else
            {
                return MaxTextHeight - ContentTextHeight;
            }
        }
    }
    private float CurrentHeight
    {
        get
        {
            return trans.rect.height;
        }
    }
    public bool IsOpen
    {
        get
        {
            return ContentMask.GetComponent<RectTransform>().rect.height > 0;
        }
    }
    // 文本内容高度差超出距离   
    private float TextTop
    {
        get
        {
            // TextTop is the largest allowed scroll offset: text of height 900 in a 750 area gives
            // 150, and text that fits gives 0.
            if (ContentTextHeight < MaxTextHeight)
            {
                return 0;
            }
            return ContentTextHeight - MaxTextHeight;
        }
    }

    private RectTransform trans;

    public float DockUpActionTime = 0.4f;
    public float DockDownActionTime = 0.15f;
    /// <summary>
    /// Flips only when a dock tween completes, so during a tween it still holds the state the panel
    /// is leaving.
    /// </summary>
    private bool isStateDown = true;
    public float TextDockActionTime = 0.15f;
    public float MaxSwipeActionTime = 0.25f;

    /// <summary>
    /// Saved EasyTouch UI compatibility; easyOldSaved keeps repeated dock-ups from overwriting it
    /// before a dock-down restores it.
    /// </summary>
    private bool easyOldCompatibily;
    private bool easyOldSaved = false;

    private float textDockTime = 0;
    private float textDockFrom = 0;
    private float textDockTo = 0;
    private bool isTextDock = false;

    /// <summary>
    /// Latches once updateTips has started the end-state fade, and is cleared by each dock call so
    /// the next end state can fade again.
    /// </summary>
    private bool onRunAnim = false;

    public void CallClose()
    {
        if (IsOpen) 
        {
            callDockDown();
        }
        TxtContent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    private void move(float delta)
    {
        float currentHeight = CurrentHeight;
        currentHeight += delta;
        float maxHeight = MaxHeight;
        // Clamp example: height 200 plus delta 50 with MaxHeight 230 gives 230; 200 minus 300 with
        // MinHeight 80 gives 80.
        if (currentHeight < MinHeight) 
        {
            currentHeight = MinHeight;
        }
        else if (currentHeight > maxHeight)
        {
            currentHeight = maxHeight;
        }
        trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currentHeight);
    }

    public void OnTouchDown(BaseEventData eventData)
    {
        PointerEventData ped = eventData as PointerEventData;
    }

    private void setContentMaskRaycastTarget(bool on)
    {
        TxtContent.raycastTarget = on;
    }

    private void callDockUp() 
    {
        // The tween target is the extra height above the collapsed size, MaxHeight minus
        // MinHeight, snapped to whole values.
        trans.DOSizeDelta(new Vector2(0, MaxHeight - MinHeight), DockUpActionTime, true).SetEase(Ease.OutBack).OnComplete(() => {
            isStateDown = false;
        });
        setContentMaskRaycastTarget(true);
        if (!easyOldSaved)
        {
            easyOldCompatibily = EasyTouch.GetUIComptability();
            easyOldSaved = true;
        }
        EasyTouch.SetUICompatibily(HeightSub == 0);
        onRunAnim = false;
    }

    private void callDockDown()
    {
        trans.DOSizeDelta(Vector2.zero, DockDownActionTime, true).SetEase(Ease.OutQuart).OnComplete(() => {
            isStateDown = true;
        });
        setContentMaskRaycastTarget(false);
        EasyTouch.SetUICompatibily(easyOldCompatibily);      
        easyOldSaved = false;
        onRunAnim = false;
    }

    // finger up to set box complete state
    public void OnTouchUp(BaseEventData eventData)
    {
        PointerEventData ped = eventData as PointerEventData;
        float deltaY = ped.position.y - ped.pressPosition.y;
        float absDeltaY = Mathf.Abs(deltaY);
        // Example with DragValue 40: a release 60 above the press opens; an open panel dragged
        // down only 25 springs back open.
        if (deltaY > 0 && absDeltaY >= DragValue ||
            IsOpen && deltaY < 0 && absDeltaY < DragValue)
        {
            callDockUp();
        }
        else if (deltaY < 0 && absDeltaY >= DragValue ||
            !IsOpen && deltaY > 0 && absDeltaY < DragValue)   
        {
            // Down 40 or more closes; a closed panel nudged up under 40 stays closed. A release at
            // the press point matches neither branch.
            callDockDown();
        }
    }

    // finger drag bg to move the box
    public void OnTouchDrag(BaseEventData eventData)
    {
        PointerEventData ped = eventData as PointerEventData;
        float yDelta = ped.delta.y;
        move(yDelta);
    }

    #region text

    private void callTextDock(float to)
    {
        textDockTime = 0;
        textDockFrom = TxtContent.GetComponent<RectTransform>().anchoredPosition.y;
        textDockTo = to;
        isTextDock = true;
    }

    // tween move
    private void updateTextDock()
    {
        if (!isTextDock) return;

        // Example: with TextDockActionTime 0.15 at 60 frames per second, rate reaches 1 after
        // about nine frames.
        float rate = textDockTime / TextDockActionTime;
        if (rate >= 1) 
        {
            rate = 1;
            isTextDock = false;
        }
        float y = Mathf.Lerp(textDockFrom, textDockTo, rate);
        TxtContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
        textDockTime += Time.deltaTime;
    }

    // move by input delta.y
    private void textMove(float delta)
    {
        RectTransform rt = TxtContent.GetComponent<RectTransform>();
        float oldY = rt.anchoredPosition.y;
        // Inside 0 to TextTop the delta applies fully; beyond either end and pulling further it is
        // damped by a rubber-band factor.
        if (delta < 0 && oldY < 0)
        {
            // up pull
            float rate = 1 - Mathf.Abs(oldY) / ContentTextHeight;
            // Example: text height 400 at offset -40 gives rate 0.9, so a -10 delta moves only
            // -0.9.
            delta *= rate * 0.1f;
        }
        else if (delta > 0 && oldY > TextTop)
        {
            // down pull
            float rate = 1 - (oldY - TextTop) / ContentTextHeight;
            delta *= rate * 0.1f;
        }

        oldY += delta;
        rt.anchoredPosition = new Vector2(0, oldY);
    }

    public void OnTextTouchDown(BaseEventData eventData)
    {
        if (!IsOpen) return;

        PointerEventData ped = eventData as PointerEventData;

    }

    public void OnTextTouchUp(BaseEventData eventData)
    {
        if (!IsOpen) return;

        PointerEventData ped = eventData as PointerEventData;

        float to = TxtContent.GetComponent<RectTransform>().anchoredPosition.y;
        // Released outside 0 to TextTop, the text tweens back to the nearer bound; inside it stays
        // put.
        if (to < 0)
        {
            // back up position
            callTextDock(0);
        }
        else if (to > TextTop) 
        {
            // back down position
            callTextDock(TextTop);
        }
    }

    public void OnTextTouchDrag(BaseEventData eventData)
    {
        if (!IsOpen) return;

        if (TextTop == 0) return;

        PointerEventData ped = eventData as PointerEventData;
        textMove(ped.delta.y);
    }

    #endregion

    public void OnPointerClicked(BaseEventData eventData)
    {
        if (!IsOpen) return;

        callDockDown();
    }

    // 更新展开合拢的显示状态
    private void updateTips()
    {
        float sizeDelta;
        Vector2 sd = trans.GetComponent<RectTransform>().sizeDelta;

        sizeDelta = sd.y;
        // target is the open fraction: sizeDelta 300 over a span of 600 is 0.5.
        float target = sizeDelta / (MaxHeight - MinHeight);
        if (target <= 0)
        {
            if (onRunAnim) return;
            ImgTips.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 180), 0);
            ImgTips.DOFade(1, 0.2f).SetEase(Ease.InOutSine);
            onRunAnim = true;
        }
        else if (target >= 1) 
        {
            if (onRunAnim) return;
            ImgTips.GetComponent<RectTransform>().DORotate(Vector3.zero, 0);
            ImgTips.DOFade(1, 0.2f).SetEase(Ease.InOutSine);
            onRunAnim = true;
        }
        else// 使用匀速动画
        {
            // swap value between 0 and 1, let when open then alpha == 0
            float uniformValue = !isStateDown ? target : 1 - target;
            // Opening from down, target 0.25 becomes 0.75, eased to about 0.85, so the indicator
            // fades out as the panel leaves its last resting state.
            float f = DOVirtual.EasedValue(0, 1, uniformValue, Ease.InOutSine);
            Color c = ImgTips.color;
            c.a = f;
            ImgTips.color = c;
        }
    }

    void Awake()
    {
        trans = GetComponent<RectTransform>();
        // Subscribes to a static EasyTouch event; OnDestroy must remove it, or the event would
        // keep calling into a destroyed panel.
        EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
    }

    void OnDestroy()
    {
        EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
    }

    void EasyTouch_On_SwipeEnd(Gesture gesture)
    {
        if (gesture.pickedUIElement != null)
        {
            if (gesture.pickedUIElement.name == TxtContent.gameObject.name)
            {
                return;
            }
        }

        // swipe interval too long drag len should find out
        var actionTime = gesture.actionTime;
        if (actionTime > MaxSwipeActionTime)
        {
            float len = Vector2.Distance(gesture.position, gesture.startPosition);
            // if click short len then allow skip
            if (len < DragValue)
            {
                return;
            }
        }

        EasyTouch.SwipeDirection direction = gesture.swipe;
        if (direction == EasyTouch.SwipeDirection.Up && !IsOpen)
        {
            // Screen.height >> 3 is one eighth of the screen: on 1920 pixels with the panel 200
            // high, an up swipe must start below y 440.
            if (gesture.startPosition.y < CurrentHeight + (Screen.height >> 3)) 
            {
                callDockUp();
            }
        }
        else if (direction == EasyTouch.SwipeDirection.Down && IsOpen)
        {
            if (gesture.position.y < CurrentHeight + (Screen.height >> 3)) 
            {
                callDockDown();
            }
        }
    }

    void Update()
    {
        updateTextDock();
        updateTips();
    }

    
}
