/*
 * Horizontal snapping carousel built on a HorizontalLayoutGroup, driven by EasyTouch touch and
 * drag callbacks and by MyScrollbar. Motion comes from four modes, checked in Update: dock (ease
 * toward the centered element), roll (inertial glide with linear deceleration), move-to (ease
 * toward a chosen index) and scroll (set directly from the scrollbar). Touch start cancels all of
 * them. Touch up starts a roll or a dock depending on hold time, and a roll that slows to rest
 * docks. Every position change clamps between the first and the last element centered and updates
 * the scrollbar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using HedgehogTeam.EasyTouch;

[Obsolete("这个类不用了")]
public class ScrollListContent : MonoBehaviour
{
    public float elementWidth = 184;
    public float DockActionTime = 0.2f;
    public float MoveToTime = 0.4f;
    public float RollDuration = 1;
    public float HoldTimeToRoll = 0.2f;

    public MyScrollbar scroll;

    private RectTransform rectTrans;
    private HorizontalLayoutGroup layoutGroup;

    private List<LayoutElement> allElement;

    public AnimationCurve edgeAdditionLength;
    public AnimationCurve resetMove;


    private bool lastUICompatibiliy;
    private bool lastUIDetection;

    private float ParentWidth
    {
        get
        {
            RectTransform p = transform.parent.GetComponent<RectTransform>();
            return p.rect.width;
        }
    }

    private float Spacing
    {
        get
        {
            return layoutGroup.spacing;
        }
    }

    private float AnchorX
    {
        get
        {
            // The screen anchor for "centered" is the parent's midpoint in the content's
            // coordinates.
            return ParentWidth * 0.5f;
        }
    }

    private float ContentX
    {
        get
        {
            return rectTrans.anchoredPosition.x;
        }
    }

    private int LastIndex
    {
        get
        {
            return allElement.Count - 1;
        }
    }

    private float LeftLimitX
    {
        get
        {
            // With elementWidth 184, spacing 16 and parent 1000, RightLimitX is 408, which equals
            // targetX(0). If the rect width equals ContentWidth for n elements, LeftLimitX equals
            // targetX(n-1), so the clamps stop with the first or last element centered.
            return -(rectTrans.rect.width - elementWidth * 0.5f) + AnchorX;
        }
    }

    private float RightLimitX
    {
        get
        {
            return AnchorX - elementWidth * 0.5f;
        }
    }

    private float CanvesDiviScreen
    {
        get
        {
            CanvasScaler canvas = GetComponentInParent<CanvasScaler>();
            if (canvas != null && canvas.screenMatchMode == CanvasScaler.ScreenMatchMode.MatchWidthOrHeight)
            {
                float cs = (canvas.transform as RectTransform).rect.width;
                return cs / Screen.width;
            }
            else
            {
                return 1;
            }
        }
    }

    private float ContentWidth
    {
        get
        {
            int elementNum = allElement.Count;
            // For n elements there are n-1 gaps: 3 elements of 184 with spacing 16 give 584.
            return elementWidth * elementNum + Spacing * (elementNum - 1);
        }
    }

    public bool IsMoving
    {
        get
        {
            // onScroll is true from OnScroll until OnScrollEnd, so a scrollbar drag counts as
            // movement.
            return onDock || onMoveTo || onRoll || onScroll;
        }
    }

    public int CurrentSelect
    {
        get
        {
            return centerIndex();
        }
    }

    private void Awake()
    {
        // LayoutElements present at Awake are collected and forced to elementWidth so the layout
        // matches the index arithmetic.
        rectTrans = GetComponent<RectTransform>();
        layoutGroup = GetComponent<HorizontalLayoutGroup>();
        allElement = new List<LayoutElement>(GetComponentsInChildren<LayoutElement>());
        allElement.ForEach(e =>
        {
            e.minWidth = this.elementWidth;
        });
    }

    // Update is called once per frame
    void Update()
    {
        updateDock();
        updateRoll();
        updateMoveTo();
    }

    void OnEnable()
    {
        // EasyTouch settings are global, so the previous values are saved here and restored in
        // OnDisable.
        lastUICompatibiliy = EasyTouch.GetUIComptability();
        lastUIDetection = EasyTouch.GetEnableUIDetection();
        EasyTouch.SetUICompatibily(false);
        EasyTouch.SetEnableUIDetection(true);
    }

    void OnDisable()
    {
        EasyTouch.SetUICompatibily(lastUICompatibiliy);
        EasyTouch.SetEnableUIDetection(lastUIDetection);
    }

    /// <summary>
    /// 目前的位置对于第i个元素
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private float targetX(int index)
    {
        // With the example sizes, targetX(0) is 408 and targetX(2) is 8.
        return -(elementWidth * 0.5f + (Spacing + elementWidth) * index) + AnchorX;
    }

    /// <summary>
    /// 返回当前应该在中心显示的元素的索引
    /// </summary>
    private int centerIndex()
    {
        // Content offset is measured from the left edge of the first element. At ContentX 8 it is
        // 492, which is 2.46 units of 200.
        float canvesOffsetX = -ContentX + AnchorX;
        float unitCount = canvesOffsetX / (Spacing + elementWidth);
        int basicIndex = Mathf.FloorToInt(unitCount);
        float sub = unitCount - basicIndex;
        // CenterBoundary is (184+8)/200 = 0.96 in the example. 2.46 keeps index 2, and the index
        // advances only when the fraction passes 0.96. The result is then clamped to a valid
        // index.
        if (sub > CenterBoundary)
        {
            basicIndex++;
        }
        if (basicIndex < 0)
        {
            basicIndex = 0;
        }
        else if (basicIndex > LastIndex)
        {
            basicIndex = LastIndex;
        }
        return basicIndex;
    }

    private float CenterBoundary
    {
        get
        {
            return (elementWidth + Spacing * 0.5f) / (elementWidth + Spacing);
        }
    }

    private float lastDockTime;
    private bool onDock = false;
    private float dockTo;
    private void updateDock()
    {
        if (!onDock)
        {
            return;
        }
        // per grows as lastDockTime runs down. Each frame lerps from the current position, not the
        // start, so the motion eases out. The mode ends on the first frame per exceeds 1.
        float per = (DockActionTime - lastDockTime) / DockActionTime;
        if (per > 1)
        {
            per = 1;
            onDock = false;
            selectedChange();
        }
        // Move-to below uses the same frame-relative easing.
        float val = Mathf.Lerp(ContentX, dockTo, per);
        lastDockTime -= Time.deltaTime;
        rectTrans.anchoredPosition = new Vector2(val, 0);
    }

    private void callDock()
    {
        int index = centerIndex();
        dockTo = targetX(index);
        lastDockTime = DockActionTime;
        onDock = true;
    }

    private float rollSpeed;
    private float rollTime;
    private float rollAcceleration;
    private bool onRoll = false;
    private void updateRoll()
    {
        if (!onRoll)
        {
            return;
        }
        float delta = Time.deltaTime;
        rollTime += delta;
        float length = rollSpeed * delta;
        translate(length);
        // rollAcceleration is -rollSpeed / RollDuration, so speed falls linearly to zero in about
        // RollDuration seconds. A speed of 800 with a duration of 1 decelerates by 800 per second.
        float deltaRollAcceleration = rollAcceleration * delta;
        // The roll stops on the frame when the remaining speed would be cancelled, then docks to
        // the nearest element.
        if (Mathf.Abs(rollSpeed) <= Mathf.Abs(deltaRollAcceleration))
        {
            onRoll = false;
            callDock();
        }
        rollSpeed += deltaRollAcceleration;
    }

    private void selectedChange()
    {
        int index = centerIndex();
        LayoutElement ele = allElement[index];
    }

    private bool onMoveTo = false;
    private float movetoX;
    private float lastMoveToTime;
    private void updateMoveTo()
    {
        if (!onMoveTo)
        {
            return;
        }
        float per = (MoveToTime - lastMoveToTime) / MoveToTime;
        if (per > 1)
        {
            per = 1;
            onMoveTo = false;
            selectedChange();
        }
        float val = Mathf.Lerp(ContentX, movetoX, per);
        lastMoveToTime -= Time.deltaTime;
        rectTrans.anchoredPosition = new Vector2(val, 0);
        refreshScrollbar();
    }

    public void ResizeScrollbar()
    {
        scroll.ResetSize(ContentWidth, elementWidth + Spacing);
    }

    private void refreshScrollbar()
    {
        // Fraction of content width scrolled from the first-element position, passed to
        // MyScrollbar.RefreshPos.
        scroll.RefreshPos(Mathf.Abs(ContentX - RightLimitX) / ContentWidth);
    }

    private void translate(float length)
    {
        bool needReset = false;
        // Screen-pixel lengths are converted to canvas units before clamping.
        float val = rectTrans.anchoredPosition.x + length * CanvesDiviScreen;
        if (val < LeftLimitX)
        {
            val = LeftLimitX;
            // Hitting a limit ends a roll with selectedChange instead of a dock, since the clamp
            // already sits on an element center.
            if (onRoll)
            {
                needReset = true;
            }
            this.onRoll = false;
        }
        else if (val > RightLimitX)
        {
            val = RightLimitX;
            if (onRoll)
            {
                needReset = true;
            }
            this.onRoll = false;
        }
        rectTrans.anchoredPosition = new Vector2(val, 0);
        refreshScrollbar();
        if (needReset)
        {
            selectedChange();
        }
    }

    private bool onTouch;
    private float lastX;
    private float startX;
    private float deltaSpeed;
    private float holdTime;

    public void OnTouchStart(Gesture gesture)
    {
        // A new touch cancels every running animation so the finger takes over at once.
        if (onDock)
        {
            onDock = false;
        }
        if (onRoll)
        {
            onRoll = false;
        }
        if (onMoveTo)
        {
            onMoveTo = false;
        }
        this.onTouch = true;
        startX = gesture.position.x;
        this.lastX = startX;
    }

    private float CalcMaxLength(int num)
    {
        return (elementWidth + Spacing) * num;
    }

    public void OnDrag(Gesture gesture)
    {
        if (!onTouch)
        {
            return;
        }
        float cur = gesture.position.x;
        float delta = cur - lastX;
        // Frames with no movement add to holdTime, so touch up can tell a fling from a hold.
        if (delta == 0)
        {
            holdTime += gesture.deltaTime;
        }
        else
        {
            // Fling speed is capped at four element steps per second, 800 in the example, in
            // either direction.
            float maxLen = CalcMaxLength(4);
            deltaSpeed = gesture.deltaPosition.x / gesture.deltaTime;
            if (Mathf.Abs(deltaSpeed) > maxLen)
            {
                if (deltaSpeed > 0)
                {
                    deltaSpeed = maxLen;
                }
                else if (deltaSpeed < 0)
                {
                    deltaSpeed = -maxLen;
                }
            }
            holdTime = 0;
        }
        // The position difference is applied even when it is zero, so the scrollbar is refreshed
        // every drag frame.
        translate(delta);
        lastX = cur;
    }

    private void callRoll()
    {
        onRoll = true;
        rollSpeed = deltaSpeed;
        rollTime = 0;
        rollAcceleration = -rollSpeed / RollDuration;
        deltaSpeed = 0;
    }

    public void OnTouchUp(Gesture gesture)
    {
        onTouch = false;
        // Releasing after less than HoldTimeToRoll of stillness keeps the fling speed as a roll. A
        // longer hold snaps to the nearest element.
        if (holdTime < HoldTimeToRoll)
        {
            callRoll();
        }
        else
        {
            callDock();
        }
    }

    public void SetSelect(int index)
    {
        float x = targetX(index);
        this.movetoX = x;
        onMoveTo = true;
        lastMoveToTime = MoveToTime;
    }

    private bool onScroll = false;

    public void OnScroll(float per)
    {
        onScroll = true;
        // The scrollbar fraction is scaled by the content rect width and measured leftward from
        // the first-element position.
        float candesLength = per * rectTrans.rect.width;
        float val = RightLimitX - candesLength;
        rectTrans.anchoredPosition = new Vector2(val, 0);
    }

    public void OnScrollEnd()
    {
        // Docking on release snaps the list to the element nearest the scrollbar's last position.
        callDock();
        onScroll = false;
    }

    public void PushElement(MyScrollListItemBase ele)
    {
        LayoutElement lay = ele.GetComponent<LayoutElement>();
        lay.minWidth = elementWidth;
        // The index is taken before Add, so it matches the element's position in allElement and
        // targetX.
        ele.index = allElement.Count;
        allElement.Add(lay);

        ele.tapEvent += (i) =>
        {
            SetSelect(i);
        };
    }

    public void ClearElements()
    {
        allElement.ForEach(e =>
        {
            // Detaching first removes the object from the layout at once, because Destroy takes
            // effect later in the frame.
            e.transform.SetParent(null, false);
            GameObject.Destroy(e.gameObject);
        });
        allElement.Clear();
    }
}
