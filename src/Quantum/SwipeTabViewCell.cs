/*
 * A table row that slides a panel of item buttons in from the side when swiped. SetData fills the
 * panel with pooled SwipeCellItem instances, one per data item. EasyTouch callbacks drive the row:
 * onDrag makes the panel follow the finger and asks the owner to lock vertical scrolling,
 * OnTouchUp picks a resting offset, and manuallySwipeRow tweens to it, raising open or close
 * events at the start and the end. translateX is the panel's horizontal offset and is the state
 * shared by drag, snap and tween; 0 means closed, and the panel is hidden whenever the offset is
 * 0. The owning controller supplies the Action callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using HedgehogTeam.EasyTouch;
using UTEventHandler = UnityEngine.EventSystems.PointerEventData.FramePressState;
using UEvent = UnityEngine.Event;
using UnityEngine.EventSystems;

namespace Quantum
{
    public class SwipeTabViewCell : TableViewCell
    {
        public RectTransform targetTransform;

        /// <summary>
        /// Distance in pixels, in either axis, that the finger must move from the gesture start
        /// before a drag counts as a swipe.
        /// </summary>
        public int directionalDistanceChangeThreshold = 10;
        public bool disableLeftSwipe;
        /// <summary>
        /// disableLeftSwipe blocks negative offsets and disableRightSwipe, which is on by default,
        /// blocks positive ones, so by default the panel only slides left.
        /// </summary>
        public bool disableRightSwipe = true;

        // 三個open狀態的參數只有在沒有使用拖曳開啟的時候有用
        public float stopLeftSwipe;
        public float stopRightSwipe;
        public float leftOpenValue = 100.0f;
        public float rightOpenValue = -100.0f;

        public float swipeToOpenPercent = 0.5f;
        public float swipeToClosePercent = 0.5f;

        public float previewDuration = 0.3f;  // 按鈕展開收合的時間

        public SwipeCellItem m_itemPrefab;

        /// <summary>
        /// Pool of item views keyed by position; entries are created on demand and reused across
        /// SetData calls.
        /// </summary>
        private Dictionary<int, SwipeCellItem> items = new Dictionary<int, SwipeCellItem>();

        #region Events
        public Action swipeGestureBegan;

        public Action onRowOpen;
        public Action onRowDidOpen;
        public Action onRowClose;
        public Action onRowDidClose;
        public Action onRowTap;
        public Action onRowTapStart;

        public Action<bool> setScrollEnabled;
        #endregion


        #region Internal
        private bool horizontalSwipeGestureBegan = false;  //開始水平滑動時為 true
        private float swipeInitialX;  //開始點位置(数字而已)
        private bool swiping = false;

        private float translateX;
        private float startTime = -1f;
        /// <summary>
        /// True while a snap tween runs; during that time drags are ignored and re-enabling scroll
        /// is delayed.
        /// </summary>
        private bool isAnimation = false;

        private float startValue;  //(downed) 由 manuallySwipeRow 改開始值
        private float toValue;  //(up) 由 manuallySwipeRow 改結束值
        #endregion

        private void Awake()
        {
            targetTransform.gameObject.SetActive(false);
        }

        protected virtual SwipeCellItem GetItem(int index)
        {
            SwipeCellItem item;
            if (!items.TryGetValue(index, out item))
            {
                item = Instantiate(m_itemPrefab);
                item.name = "SwipeItemInstance_" + index;
                items.Add(index, item);

                // The handler captures the index and reads cellData only when tapped, so a reused
                // item reports to whatever data the cell holds at that moment.
                item.onTapAction = (g) =>
                {
                    SwipeCellData scd = cellData as SwipeCellData;
                    if (scd != null && scd.onTapItem != null)
                    {
                        scd.onTapItem(index);
                    }
                };
                item.transform.SetParent(targetTransform, false);
            }
            return item;
        }

        private void CleanItems()
        {
            // Hides every child of the panel, including any not created by GetItem; SetData then
            // re-enables only as many pooled items as the new data has.
            int childCount = targetTransform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                targetTransform.GetChild(i).gameObject.SetActive(false);
            }
        }

        private void UpdateSwipeValue()
        {
            // Runs every frame from Update, so the left-side open width follows the panel; a panel
            // 240 wide gives a drag limit and an open offset of -240.
            stopRightSwipe = -targetTransform.sizeDelta.x;
            rightOpenValue = stopRightSwipe;
        }

        public virtual void Update()
        {
            UpdateSwipeValue();
        }

        public override void SetData(int index, object data)
        {
            base.SetData(index, data);
            // The panel is hidden and its items deactivated before refilling, so items left over
            // from a longer previous list do not stay visible.
            targetTransform.gameObject.SetActive(false);
            CleanItems();

            SwipeCellData scd = data as SwipeCellData;
            if (scd.items != null)
            {
                for (int i = 0; i < scd.items.Length; i++)
                {
                    SwipeCellItem item = GetItem(i);
                    item.gameObject.SetActive(true);
                    item.SetData(scd.items[i]);
                }
            }
        }

        public void ensureScrollEnabled(bool enabled)
        {
            if (setScrollEnabled != null)
            {
                setScrollEnabled(enabled);
            }
        }

        IEnumerator ensureScrollEnabledDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            ensureScrollEnabled(true);
        }

        #region Gesture Event

        private bool isChildOrSelf(GameObject go)
        {
            // Walks up from the touched element through its parents; touches outside this row are
            // ignored.
            if (go == null)
                return false;

            for (Transform target = go.transform; target != null; target = target.parent)
            {
                if (target == transform)
                {
                    return true;
                }
            }
            return false;
        }

        public void OnTouchStart(Gesture gesture)
        {
            if (!isChildOrSelf(gesture.pickedUIElement))
                return;

            if (onRowTapStart != null)
            {
                onRowTapStart();
            }
        }

        public void OnTouchUp(Gesture gesture)
        {
            if (!isChildOrSelf(gesture.pickedUIElement))
                return;

            // While a snap tween runs, scrolling is re-enabled only after previewDuration, about
            // when the tween ends.
            if (!isAnimation)
            {
                ensureScrollEnabled(true);
            }
            else
            {
                StartCoroutine(ensureScrollEnabledDelay(previewDuration));
            }

            // A touch that never became a swipe leaves the target at 0, so a plain touch-up closes
            // the row.
            float toValue = 0f;
            if (swiping)
            {
                if (translateX >= 0f)  //一開始滑出
                {
                    if (swipeInitialX < translateX)  //往左滑出
                    {
                        // Passing either threshold opens the row to leftOpenValue; with the
                        // default 0.5 percentages, both thresholds are 50 for an open value of
                        // 100.
                        if (translateX > (leftOpenValue * swipeToOpenPercent))
                        {
                            toValue = leftOpenValue;
                        }
                        else if (translateX > leftOpenValue * (1.0f - swipeToClosePercent))
                        {
                            toValue = leftOpenValue;
                        }
                    }
                }
                else  //一開始收回
                {
                    // With rightOpenValue -240 and 0.5 percentages: when moving further left, the
                    // row opens once translateX is below -120. When moving back right from open,
                    // it stays open only while translateX is still below -120, and otherwise it
                    // closes.
                    if (swipeInitialX > translateX)  //往右收回
                    {
                        if (translateX < (rightOpenValue * swipeToOpenPercent))
                        {
                            toValue = rightOpenValue;
                        }
                    }
                    else  //往左收回
                    {
                        if (translateX < rightOpenValue * (1.0f - swipeToClosePercent))
                        {
                            toValue = rightOpenValue;
                        }
                    }
                }
            }
            manuallySwipeRow(toValue);
        }

        /// <summary>
        /// 水平左右移動: gesture.deltaPosition.x = -1 or +1, gesture.position.x = 500, gesture.swipe = E or W, gesture.swipeVector.x = -1 or +1
        /// </summary>
        /// <param name="gesture"></param>
        public void onDrag(Gesture gesture)
        {
            float dx = gesture.position.x - gesture.startPosition.x;  // (0 ~ +-) or (0 ~ -+)
            float dy = gesture.position.y - gesture.startPosition.y;

            float absdx = Mathf.Abs(dx);
            float absdy = Mathf.Abs(dy);

            if ((absdx > directionalDistanceChangeThreshold) || (absdy > directionalDistanceChangeThreshold))
            {
                // Until a horizontal swipe has begun, a mostly vertical move is left to the scroll
                // view; once it has begun, vertical drift no longer stops it.
                if ((absdy > absdx) && !horizontalSwipeGestureBegan)
                {
                    return;
                }

                if (isAnimation)
                {
                    return;
                }
                
                ensureScrollEnabled(false);  //水平滑動時鎖定垂直的滑動

                // swipeInitialX is taken once per swipe, so the offset is the panel position at
                // swipe start plus the total finger travel; an open row at -240 dragged 100 to the
                // right sits at -140.
                if (!swiping)
                {
                    swiping = true;
                    swipeInitialX = translateX;  //開始水平滑動時記錄初始
                }

                if (!horizontalSwipeGestureBegan)
                {
                    horizontalSwipeGestureBegan = true;

                    if (swipeGestureBegan != null)  //開始水平滑動
                    {
                        swipeGestureBegan();
                    }
                }

                float tmpValue = swipeInitialX + dx;

                if ((disableLeftSwipe && tmpValue < 0f) || (disableRightSwipe && tmpValue > 0f))
                {
                    tmpValue = 0f;
                }

                // A stop value of 0 means no limit on that side; a positive stopLeftSwipe caps
                // rightward travel and a negative stopRightSwipe caps leftward travel.
                if ((stopLeftSwipe > 0.0f) && tmpValue > stopLeftSwipe)
                {
                    tmpValue = stopLeftSwipe;
                }

                if ((stopRightSwipe < 0.0f) && tmpValue < stopRightSwipe)
                {
                    tmpValue = stopRightSwipe;
                }

                setTranslateX(tmpValue);
            }
        }

        /// <summary>
        /// Unlike the touch callbacks, a tap is forwarded without checking which element was hit.
        /// </summary>
        public void OnTap(Gesture gesture)
        {
            if (onRowTap != null)
            {
                onRowTap();
            }
        }
        #endregion

        public void closeRow()
        {
            manuallySwipeRow(0.0f);
        }

        private void setTranslateX(float value)
        {
            // The panel is active only while the offset is non-zero, so a closed row draws none of
            // its items.
            if (value == 0f && targetTransform.gameObject.activeSelf)
            {
                targetTransform.gameObject.SetActive(false);
            }
            else if (value != 0f && !targetTransform.gameObject.activeSelf)
            {
                targetTransform.gameObject.SetActive(true);
            }

            targetTransform.anchoredPosition = new Vector2(value, targetTransform.anchoredPosition.y);

            // The stored offset seeds the next drag start, the snap decision and the tween start.
            translateX = value;
        }

        private void manuallySwipeRow(float toValue)
        {
            startTime = -1f;
            isAnimation = true;
            // The field holds the target for the tween callback, while the parameter captured by
            // the closure decides which finish event fires.
            this.toValue = toValue;


            //如果移動到 0 代表是個關閉的動作
            if (toValue == 0f)
            {
                if (onRowClose != null)
                {
                    onRowClose();
                }
            }
            else
            {
                if (onRowOpen != null)
                {
                    onRowOpen();
                }
            }

            // Swipe state is reset before tweening, so the next drag starts a fresh gesture from
            // the current offset.
            swiping = false;
            swipeInitialX = 0;
            horizontalSwipeGestureBegan = false;

            startTime = Time.time; //紀錄移動開始時間
            startValue = translateX;  //紀錄移動開始值
            // Tweens a 0 to 1 fraction over previewDuration with an OutQuart ease; going from -140
            // toward -240, a fraction of 0.5 sets the offset to -190.
            DOVirtual.Float(0, 1, previewDuration, delegate (float f)
            {
                float value = f;
                if (value > 1f)
                    value = 1f;

                if (value <= 1f)
                {
                    setTranslateX(startValue + (this.toValue - startValue) * value);
                }

                // On the final step, the animation flag clears and the did-open or did-close event
                // fires, after the open or close event that was raised when the tween started.
                if (value >= 1f)
                {
                    isAnimation = false;
                    startTime = -1f;

                    if (toValue == 0f)
                    {
                        if (onRowDidClose != null)
                        {
                            onRowDidClose();
                        }
                    }
                    else
                    {
                        if (onRowDidOpen != null)
                        {
                            onRowDidOpen();
                        }
                    }
                }
            }).SetEase(Ease.OutQuart).Play();
        }
    }
}
