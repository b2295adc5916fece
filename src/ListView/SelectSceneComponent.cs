/*
 * Keeps one selected index over a horizontally scrolled list of items and brings that item to the
 * centre of the camera's screen. EasyTouch handlers subscribed in OnEnable drive the base
 * scroller's StartScrolling, Scroll and StopScrolling while a finger drags. OnSwipeEnd, when
 * called, and the release logic step the index by one. Each HandleInput call first snaps the
 * selected item to centre once after enable or SelectTo, then eases it toward centre while
 * posDirty is set. When the item arrives, it is marked centred through SelectItem and the change
 * callback fires. Touches are ignored while blockTouch holds.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DordeZo.Services;
using UnityEngine;
using System;

namespace ListView
{
    public class SelectSceneComponent : ListViewScroller
    {
        public Camera camera;

        /// <summary>
        /// Depth (z) of the selected item, recorded in scrollToPos; the touch handlers use it as
        /// the z for ScreenToWorldPoint so drag points fall at the list's depth.
        /// </summary>
        private float m_ListDepth;

        private int index;

        /// <summary>
        /// True whenever the selected item may be off centre; moveToPosition keeps easing while it
        /// is set and clears it only once the item reaches centre.
        /// </summary>
        private bool posDirty;

        public int moveSpeed = 1;

        private ListViewController listViewController
        {
            get { return listView as ListViewController; }
        }

        private ListViewItemData[] datas
        {
            get { return listViewController.data; }
        }


        /// <summary>
        /// False until setToCenter has snapped the current item to centre; OnEnable and SelectTo
        /// clear it to force a fresh snap.
        /// </summary>
        private bool inited;

        /// <summary>
        /// Set when a tap lands on the current item so the touch-up that follows is swallowed and
        /// does not restart easing.
        /// </summary>
        private bool onTap;

        public System.Action OnClick { get; set; }

        private Action _onChange;

        /// <summary>
        /// Set right after a snap so the moveToPosition call in the same HandleInput skips one
        /// step.
        /// </summary>
        private bool moveFlag;

        /// <summary>
        /// Write-only; the stored callback runs whenever an item has just been brought to centre.
        /// </summary>
        public Action OnChange
        {
            set
            {
                _onChange = value;
            }
        }

        void OnEnable()
        {
            // Taps are resolved by this component's own raycast in EasyTouch_On_SimpleTap rather
            // than by EasyTouch's 3D picking.
            EasyTouch.Set3DPickableLayer(LayerMask.GetMask("Nothing"));
            EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
            EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
            EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
            EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
            // Reset on every enable so the next HandleInput snaps the current item to centre
            // instead of easing it.
            posDirty = true;
            inited = false;
            onTap = false;
        }

        /// <summary>
        /// Removes the same four handlers added in OnEnable, so a disabled component no longer
        /// reacts to the static EasyTouch events.
        /// </summary>
        void OnDisable()
        {
            EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
            EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
            EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
            EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public int Count
        {
            get
            {
                return datas.Length;
            }
        }

        /// <summary>
        /// Item component at the selected index, or null when there is no data or the slot is
        /// empty; the index is kept in range by safeIndex, goLeft and goRight.
        /// </summary>
        private MonoBehaviour Current
        {
            get
            {
                if (datas.Length == 0)
                    return null;

                var data = datas[Index];

                if (data == null)
                    return null;

                return data.item;
            }
        }

        public Rect DragRect { get; set; }

        /// <summary>
        /// Clamps index to 0..Length-1. For example, with 5 items SelectTo(9) gives 4 and
        /// SelectTo(-2) gives 0. With no data the first branch sets -1, so callers check Length
        /// before indexing.
        /// </summary>
        void safeIndex()
        {
            if (index > datas.Length - 1)
            {
                index = datas.Length - 1;
            }
            else if (index < 0)
            {
                index = 0;
            }
        }

        /// <summary>
        /// Clears inited so the next HandleInput jumps straight to the new item rather than easing
        /// toward it.
        /// </summary>
        public void SelectTo(int index)
        {
            this.index = index;
            safeIndex();
            
            inited = false;
        }

        /// <summary>
        /// Moves the list by the vector from start to to, as a one-step drag through the base
        /// scroller's start, scroll and stop calls.
        /// </summary>
        private void scrollToPos(Vector3 start, Vector3 to)
        {
            StartScrolling(start);

            m_ListDepth = start.z;
            Scroll(to);

            StopScrolling();
        }

        /// <summary>
        /// Marks the item as centred and hands it OnClick, so SelectItem.OnTap can invoke the click
        /// callback.
        /// </summary>
        private void setCenter(MonoBehaviour data)
        {
            data.GetComponent<SelectItem>().Center = true;
            data.GetComponent<SelectItem>().OnClick = OnClick;
        }

        private void setToCenter()
        {
            if (inited)
                return;
            if (datas.Length == 0)
                return;
            var data = Current;
            if (data == null)
                return;

            var p = data.transform.position;
            // The target is the world point under the pixel-rect centre at the item's own depth,
            // so only the on-screen position changes.
            var pos = camera.pixelRect.center;
            scrollToPos(p, camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, p.z)));

            setCenter(data);

            if(_onChange != null)
            {
                _onChange();
            }

            inited = true;
            moveFlag = true;
        }

        /// <summary>
        /// Each frame moves the item a fixed step along x toward the screen centre, and snaps it
        /// when the remaining gap is smaller than one step.
        /// </summary>
        private void moveToPosition()
        {
            if (moveFlag)
            {
                moveFlag = false;
                return;
            }
            if (!posDirty)
                return;
            if (datas.Length == 0)
                return;
            var data = Current;
            if (data == null)
                return;

            var p = data.transform.position;
            var pos = camera.pixelRect.center;
            var pos1 = camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, p.z));

            var firstOffset = pos1.x - p.x;
            // Signed step of moveSpeed * deltaTime * 10 toward centre. With moveSpeed 1 and
            // deltaTime 0.02 the step is 0.2 units, so an item 1.5 units right of centre moves 0.2
            // left. If the item is already centred, firstOffset is 0 and the sign term is NaN; the
            // comparison is then false and the else branch snaps.
            var offset = moveSpeed * Time.deltaTime * (firstOffset / Mathf.Abs(firstOffset)) * 10;

            if (Mathf.Abs(offset) < Mathf.Abs(firstOffset))
            {
                scrollToPos(p, new Vector3(p.x + offset, p.y, p.z));
            }
            else
            {
                scrollToPos(p, camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, p.z)));
                
                setCenter(data);

                posDirty = false;

                if (_onChange != null)
                {
                    _onChange();
                }
            }

        }


        /// <summary>
        /// Picks a neighbour from the current item's screen x. With a width of 1000, w is 618: x
        /// below 382 selects the next index, x above 618 selects the previous one, and anything
        /// between keeps the index.
        /// </summary>
        private void onRelease()
        {
            var item = Current;
            var p = camera.WorldToScreenPoint(item.transform.position);

            var width = camera.pixelWidth;

            var w = width * .618f;

            if (p.x < width - w)
            {
                goRight();
            }
            else if (p.x > w)
            {
                goLeft();
            }

            posDirty = true;
        }

        private void goLeft()
        {
            if (index <= 0)
                return;
            index--;

            posDirty = true;
        }

        private void goRight()
        {
            if (index >= datas.Length - 1)
                return;
            index++;

            posDirty = true;
        }

        /// <summary>
        /// The snap must run before the easing step; moveFlag stops the easing from acting in the
        /// same frame as a snap.
        /// </summary>
        protected override void HandleInput()
        {
            setToCenter();

            moveToPosition();
        }

        private bool blockTouch
        {
            get
            {
                return UIMessageDialog.IsShowing ||
                       (PlanetService.Default.IsOnLoading && OpenIdService.Default.CheckAppToken());
            }
        }

        /// <summary>
        /// A swipe lasting longer than 0.4 s is treated as a slow drag and resolved by position. A
        /// quicker one steps by direction: a left swipe goes to the next index, a right swipe to
        /// the previous one.
        /// </summary>
        public void OnSwipeEnd(Gesture gesture)
        {
            if (blockTouch)
                return;

            var time = gesture.actionTime;

            if (time > .4f)
            {
                onRelease();
                return;
            }
            if (gesture.swipe == EasyTouch.SwipeDirection.Left)
            {
                goRight();
            }
            else if (gesture.swipe == EasyTouch.SwipeDirection.Right)
            {
                goLeft();
            }
        }

        #region EasyTouch

        private void EasyTouch_On_SimpleTap(Gesture gesture)
        {
            if (blockTouch)
                return;
            Ray ray = camera.ScreenPointToRay(gesture.position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Only a tap on the currently selected item counts; a hit on any other object is
                // ignored.
                if (hit.transform.gameObject.Equals(Current.gameObject))
                {
                    Current.GetComponent<SelectItem>().Center = true;
                    Current.GetComponent<SelectItem>().OnTap(gesture);
                    onTap = true;
                    return;
                }
            }
        }

        void EasyTouch_On_TouchUp(Gesture gesture)
        {
            if (blockTouch)
                return;

            // Swallows the touch-up that belongs to a tap on the current item.
            if (onTap)
            {
                onTap = false;
                return;
            }

            // Ends the drag and lets moveToPosition ease the selected item back to centre.
            StopScrolling();
            posDirty = true;
        }

        void EasyTouch_On_TouchStart(Gesture gesture)
        {
            if (blockTouch)
                return;

            if (Current != null)
            {
                // Clears Center while dragging, so the item stops acting as centred until it is
                // brought to centre again.
                Current.GetComponent<SelectItem>().Center = false;
            }

            Vector3 position = gesture.position;
            position.z = m_ListDepth;
            StartScrolling(camera.ScreenToWorldPoint(position));
        }

        void EasyTouch_On_TouchDown(Gesture gesture)
        {
            if (blockTouch)
                return;

            Vector3 position = gesture.position;
            position.z = m_ListDepth;

            Scroll(camera.ScreenToWorldPoint(position));
        }

        #endregion
    }
}
