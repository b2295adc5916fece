/*
 * Runs a horizontally scrolling, snapping row of UI items by moving this RectTransform's anchored
 * x. EasyTouch gesture handlers drag the row directly. On release it either coasts (roll) and then
 * snaps (dock) to the nearest item, while a tap or CallSelect slides it to a chosen item (move
 * to). Update advances whichever animation flag is set, raises OnIndexChange when the item nearest
 * the anchor changes, and rescales each item's SelectIcon by its distance from the anchor. A new
 * touch clears all three animations, callMoveTo cancels roll and dock, and a finished roll hands
 * over to a dock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

public class ScrollListContent1 : MonoBehaviour
{

    public delegate void IndexDelegate(int index);

    public delegate void ClickDelegate();

    public event IndexDelegate OnIndexChange;

    public event IndexDelegate OnScrollStop;

    public event ClickDelegate OnIconSelect;

    #region public property

    /// <summary>
    /// Forced onto each pushed item's LayoutElement and used with the layout group's spacing in
    /// every position and index formula; with spacing 20 the item pitch is 208 + 20 = 228.
    /// </summary>
    public float elementWidth = 208.0f;

    /// <summary>
    /// -1 makes the first Update with a non-empty list raise OnIndexChange, since centerIndex then
    /// returns 0 or more.
    /// </summary>
    private int lastCenterIndex = -1;

    private int lastSelectIndex = -1;

    public float MoveToActionTime = 0.15f;

    public float RollActionTime = 1.0f;

    /// <summary>
    /// Smallest per-frame step, measured after rubber-band damping, that keeps a roll going; below
    /// it the roll stops and docks.
    /// </summary>
    public float MinRollDelta = 0.06f;

    public float DockActionTime = 0.15f;

    #endregion
    #region private property

    private RectTransform rectTrans;

    /// <summary>
    /// Half of this width is the overshoot range translate damps against.
    /// </summary>
    private float ParentWidth
    {
        get
        {
            RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
            return parentRect.rect.width;
        }
    }
    private float Spacing
    {
        get
        {
            return layoutGroup.spacing;
        }
    }
    private float ContentX
    {
        get
        {
            return rectTrans.anchoredPosition.x;
        }
    }

    /// <summary>
    /// Content x that the centered item lines up with; Awake sets it to 0 and this class never
    /// changes it, but every position formula still includes it.
    /// </summary>
    private float anchorX;

    private HorizontalLayoutGroup layoutGroup;

    private List<LayoutElement> allElement;

    private float contentWidth;

    private int LastIndex
    {
        get
        {
            return allElement.Count - 1;
        }
    }

    private float CurrentLeft
    {
        get
        {
            return ContentX;
        }
    }

    private float CurrentRight
    {
        get
        {
            return ContentX + contentWidth;
        }
    }

    /// <summary>
    /// EasyTouch settings saved in OnEnable and restored in OnDisable.
    /// </summary>
    private bool lastUICompatibiliy;
    private bool lastUIDetection;

    #endregion

    #region life cycle

    void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        anchorX = 0.0f;

        layoutGroup = GetComponent<HorizontalLayoutGroup>();
        // Seeds the list with LayoutElements already under this object; GetComponentsInChildren
        // also returns one on this object itself.
        allElement = new List<LayoutElement>(GetComponentsInChildren<LayoutElement>());

        refreshConentWidth();
    }

    void Start()
    {

    }

    /// <summary>
    /// Dock runs before roll, so a dock started when a roll ends begins next frame at rate 0.
    /// OnIndexChange fires during drags and animations, not only at stops.
    /// </summary>
    void Update()
    {
        updateDock();
        updateRoll();
        updateMoveTo();

        int index = centerIndex();
        if (index != lastCenterIndex)
        {
            lastCenterIndex = index;
            if (OnIndexChange != null)
            {
                OnIndexChange(lastCenterIndex);
            }
        }
        updateElement();
    }

    /// <summary>
    /// targetX(i) - ContentX is how far the content must still move to center item i, which equals
    /// that item's offset from the anchor; at ContentX -332 with pitch 228, item 1 gets 0 and full
    /// size. Each item needs a SelectIcon child or this throws.
    /// </summary>
    private void updateElement()
    {
        if (allElement == null || allElement.Count == 0)
        {
            return;
        }
        for (int i = 0; i < allElement.Count; ++i)
        {
            LayoutElement element = allElement[i];
            SelectIcon icon = element.GetComponentInChildren<SelectIcon>();
            float elementX = targetX(i) - ContentX;
            icon.RefreshDistance(Mathf.Abs(elementX - anchorX));
        }
    }

    /// <summary>
    /// Three items of 208 with spacing 20 give 624 + 40 = 664; CurrentRight adds this to ContentX.
    /// </summary>
    private void refreshConentWidth()
    {
        int count = allElement.Count;
        contentWidth = elementWidth * count + Spacing * (count - 1);
    }

    /// <summary>
    /// Switches EasyTouch's UI settings for as long as this list is enabled, keeping the previous
    /// values for OnDisable.
    /// </summary>
    void OnEnable()
    {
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

    #endregion

    /// <summary>
    /// Content x that puts item index's center on the anchor, the center lying W/2 + pitch*index
    /// from the content's left edge; width 208, spacing 20, anchor 0 and index 2 give -(104 + 456)
    /// = -560.
    /// </summary>
    private float targetX(int index)
    {
        return anchorX - (elementWidth * 0.5f + (Spacing + elementWidth) * index);
    }

    /// <summary>
    /// Divides the anchor's distance from the content's left edge by the pitch and rounds up only
    /// past CenterBoundary. At ContentX -560: 560/228 = 2.456, floor 2, fraction 0.456 &lt; 0.956,
    /// so index 2; the result is clamped to 0..LastIndex.
    /// </summary>
    private int centerIndex()
    {
        float contentLeft = 0.0f - ContentX + anchorX;
        float rawRet = contentLeft / (Spacing + elementWidth);
        int indexRet = Mathf.FloorToInt(rawRet);
        float deltaIndex = rawRet - indexRet;
        if (deltaIndex > CenterBoundary)
        {
            indexRet += 1;
        }
        if (indexRet < 0)
        {
            indexRet = 0;
        }
        else if (indexRet > LastIndex)
        {
            indexRet = LastIndex;
        }
        return indexRet;
    }

    /// <summary>
    /// Item centers sit at fraction W/(2*pitch), 0.456 for 208/20; halfway to the next center is
    /// that plus 0.5, equal to (W + S/2)/pitch = 218/228 = 0.956.
    /// </summary>
    private float CenterBoundary
    {
        get
        {
            return (elementWidth + Spacing * 0.5f) / (elementWidth + Spacing);
        }
    }


    /// <summary>
    /// Rewritten by every translate call; updateRoll reads it right after to shorten the roll.
    /// </summary>
    private bool isOutOfBound;

    /// <summary>
    /// Moves the content by delta and returns the amount applied. A push further past an edge is
    /// scaled by 0.4 and by the share of half the parent width not yet overshot: half width 360,
    /// overshoot 90 and delta 10 give 10 * 0.75 * 0.4 = 3.
    /// </summary>
    private float translate(float delta)
    {
        float parentWidth = ParentWidth * 0.5f;
        if (delta > 0.0f && CurrentLeft > anchorX)
        {
            float rate = 1.0f - (CurrentLeft - anchorX) / parentWidth;
            delta = delta * rate * 0.4f;
            isOutOfBound = true;
        }
        else if (delta < 0.0f && CurrentRight < anchorX)
        {
            float rate = 1.0f - (anchorX - CurrentRight) / parentWidth;
            delta = delta * rate * 0.4f;
            isOutOfBound = true;
        }
        else
        {
            isOutOfBound = false;
        }
        float px = ContentX + delta;
        // y is reset to 0 on every move.
        rectTrans.anchoredPosition = new Vector2(px, 0.0f);
        return delta;
    }

    public void CallSelect(int index)
    {
        callMoveTo(index);
    }

    /// <summary>
    /// Tapping the item already centered (within 0.01) raises OnIconSelect; tapping any other item
    /// only slides it to the center.
    /// </summary>
    private void onTap(int index)
    {
        float tx = targetX(index);
        float delta = Mathf.Abs(tx - ContentX);
        if (delta < 0.01f)
        {
            if (OnIconSelect != null)
            {
                OnIconSelect();
            }
            return;
        }
        else
        {
            callMoveTo(index);
        }
    }

    /// <summary>
    /// obj needs LayoutElement and MyScrollListItemBase. Its index is the count before adding, so
    /// indices follow push order; the object is not reparented here.
    /// </summary>
    public void PushElement(GameObject obj)
    {
        var element = obj.GetComponent<LayoutElement>();
        element.preferredWidth = elementWidth;
        var itemBase = element.GetComponent<MyScrollListItemBase>();
        itemBase.index = allElement.Count;
        itemBase.tapEvent += onTap;
        allElement.Add(element);
        refreshConentWidth();
    }

    /// <summary>
    /// Items are detached first because Destroy only takes effect at the end of the frame.
    /// Resetting lastCenterIndex makes OnIndexChange fire again once items return.
    /// </summary>
    public void ClearElements()
    {
        if (allElement == null)
        {
            return;
        }
        allElement.ForEach((LayoutElement e) =>
        {
            e.transform.SetParent(null, false);
            GameObject.Destroy(e.gameObject);

        });
        allElement.Clear();
        lastCenterIndex = -1;
    }
    #region move to
    /// <summary>
    /// rate is elapsed over total time, but each frame lerps from the current x, not the start, so
    /// motion eases out. At 60 fps and 0.15 s the rates run 0, 0.11, 0.22 and so on, and the final
    /// frame snaps exactly to moveToX.
    /// </summary>
    private void updateMoveTo()
    {
        if (!onMoveTo)
        {
            return;
        }
        float rate = (MoveToActionTime - lastMoveToTime) / MoveToActionTime;
        if (rate >= 1.0f)
        {
            rate = 1.0f;
            onMoveTo = false;
        }
        float cx = Mathf.Lerp(ContentX, moveToX, rate);
        lastMoveToTime -= Time.deltaTime;
        if (lastMoveToTime < 0.0f)
        {
            lastMoveToTime = 0.0f;
        }
        rectTrans.anchoredPosition = new Vector2(cx, 0.0f);

        if (!onMoveTo && OnScrollStop != null)
        {
            OnScrollStop(centerIndex());
        }
    }
    /// <summary>
    /// When the content is already within 0.01 of the target, no animation starts and OnScrollStop
    /// is not raised.
    /// </summary>
    private void callMoveTo(int index)
    {
        moveToX = targetX(index);
        onRoll = false;
        onDock = false;
        float delta = Mathf.Abs(moveToX - ContentX);
        if (delta < 0.01f)
        {
            return;
        }
        onMoveTo = true;
        lastMoveToTime = MoveToActionTime;
        lastSelectIndex = index;
    }
    #endregion

    #region roll
    /// <summary>
    /// Speed falls linearly from rollSpeed to 0 over RollActionTime and passes through translate,
    /// so edge damping applies. The roll docks when time runs out or the applied step drops below
    /// MinRollDelta; on the timeout frame callDock can run twice, restarting the same dock.
    /// </summary>
    private void updateRoll()
    {
        if (!onRoll)
        {
            return;
        }
        float rate = (RollActionTime - lastRollTime) / RollActionTime;
        if (rate >= 1.0f)
        {
            rate = 1.0f;
            onRoll = false;
            callDock();
        }
        float speed = Mathf.Lerp(rollSpeed, 0.0f, rate);
        float delta = speed * Time.deltaTime;

        lastRollTime -= Time.deltaTime;
        if (lastRollTime < 0.0f)
        {
            lastRollTime = 0.0f;
        }

        float used = translate(delta);
        if (Mathf.Abs(used) < MinRollDelta)
        {
            onRoll = false;
            callDock();
        }

        if (isOutOfBound)
        {
            // Past an edge, each frame cuts the remaining time by 20%, which raises rate and slows
            // the coast sooner.
            lastRollTime = lastRollTime * 0.8f;
        }
    }
    /// <summary>
    /// Starts at half the last drag speed, in units per second from the gesture's delta position
    /// over delta time.
    /// </summary>
    private void callRoll()
    {
        rollSpeed = dragSpeed * 0.5f;
        lastRollTime = RollActionTime;
        onRoll = true;
    }
    #endregion

    #region dock
    private void updateDock()
    {
        if (!onDock)
        {
            return;
        }
        float rate = (DockActionTime - lastDockTime) / DockActionTime;
        if (rate >= 1.0f)
        {
            rate = 1.0f;
            onDock = false;
        }
        float cx = Mathf.Lerp(ContentX, dockX, rate);
        lastDockTime -= Time.deltaTime;
        if (lastDockTime < 0.0f)
        {
            lastDockTime = 0.0f;
        }
        rectTrans.anchoredPosition = new Vector2(cx, 0.0f);
        if (!onDock && OnScrollStop != null)
        {
            OnScrollStop(centerIndex());
        }
    }
    /// <summary>
    /// Targets the item centerIndex picks at call time.
    /// </summary>
    private void callDock()
    {
        int index = centerIndex();
        dockX = targetX(index);
        lastDockTime = DockActionTime;
        onDock = true;
        lastSelectIndex = index;
    }
    #endregion

    #region easy touch

    private float lastMoveToTime;
    private bool onMoveTo;
    private float moveToX;

    private bool onRoll;
    private float rollSpeed;
    private float lastRollTime;


    private float lastDockTime;
    private bool onDock;
    private float dockX;

    private bool onTouch;
    private float lastX;
    private float startX;
    private float dragSpeed;

    /// <summary>
    /// A running dock, roll or move-to stops where it is so the finger takes over.
    /// </summary>
    public void OnTouchStart(Gesture gesture)
    {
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
        onTouch = true;

        startX = gesture.position.x;
        lastX = startX;
    }


    /// <summary>
    /// Ignored unless a touch began here. Movement uses the change since the last call, and
    /// dragSpeed keeps the latest speed for OnTouchUp; a zero deltaTime gives speed 0.
    /// </summary>
    public void OnDrag(Gesture gesture)
    {
        if (!onTouch)
        {
            return;
        }
        dragSpeed = gesture.deltaTime != 0.0f ? gesture.deltaPosition.x / gesture.deltaTime : 0.0f;

        float curX = gesture.position.x;
        float delta = curX - lastX;
        translate(delta);
        lastX = curX;
    }

    /// <summary>
    /// A move-to started during the touch, as by a tap, is left running. Otherwise a nonzero last
    /// speed starts a roll and a still release docks, then dragSpeed is cleared.
    /// </summary>
    public void OnTouchUp(Gesture gesture)
    {
        onTouch = false;
        if (!onMoveTo)
        {
            if (dragSpeed != 0.0f)
            {
                callRoll();
            }
            else
            {
                callDock();
            }
        }
        dragSpeed = 0.0f;
    }

    #endregion

}
