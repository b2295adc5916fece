// Stand-in for EasyTouch 5 (HedgehogTeam.EasyTouch, Hedgehog Team): the static gesture events src/ listens
// to (On_TouchStart/Down/Up, On_SimpleTap, On_Pinch, On_SwipeEnd), the settings it flips, and Gesture.
// Gestures are computed each frame (PluginRunner) from UnityEngine.Input — its touches, or mouse button 0
// when there are none — which the host's input (Engine.Click/Swipe) feeds. On a touch's first frame the
// finger picks: pickedObject by Physics.Raycast from Camera.main on the 3D pickable layers,
// pickedUIElement as the object the host's pointer is on (EventSystem.RaycastAll) when UI detection is on.
// A touch that moves more than a few pixels drags what it picked (3D object or UI element) and swipes
// when it picked no 3D object; one that does not move, and ends within a second, is a tap. Simplification: events are sent whatever the
// UI compatibility setting, which is only kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float actionTime;
        public float deltaTime;
        public EasyTouch.SwipeDirection swipe;
        public float swipeLength;
        public Vector2 swipeVector;
        public float deltaPinch;
        public Camera pickedCamera;
        public GameObject pickedObject;
        public bool isOverGui;
        public GameObject pickedUIElement;
        public EasyTouch.EvtType type;

        internal Gesture Copy(EasyTouch.EvtType evt)
        {
            var g = (Gesture)MemberwiseClone();
            g.type = evt;
            return g;
        }
    }

    public class EasyTouch
    {
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public enum EvtType
        {
            /// <summary>
            /// The long-tap types are never raised in this stub, unlike EasyTouch, which raises
            /// them for a finger held still past its long-tap time.
            /// </summary>
            None, On_TouchStart, On_TouchDown, On_TouchUp, On_SimpleTap, On_DoubleTap, On_LongTapStart, On_LongTap,
            On_LongTapEnd, On_DragStart, On_Drag, On_DragEnd, On_SwipeStart, On_Swipe, On_SwipeEnd, On_Pinch
        }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void PinchHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        private static TouchStartHandler touchStart;
        private static TouchDownHandler touchDown;
        private static TouchUpHandler touchUp;
        private static SimpleTapHandler simpleTap;
        private static PinchHandler pinch;
        private static SwipeEndHandler swipeEnd;

        public static event TouchStartHandler On_TouchStart { add { Use(); touchStart += value; } remove { touchStart -= value; } }
        public static event TouchDownHandler On_TouchDown { add { Use(); touchDown += value; } remove { touchDown -= value; } }
        public static event TouchUpHandler On_TouchUp { add { Use(); touchUp += value; } remove { touchUp -= value; } }
        public static event SimpleTapHandler On_SimpleTap { add { Use(); simpleTap += value; } remove { simpleTap -= value; } }
        public static event PinchHandler On_Pinch { add { Use(); pinch += value; } remove { pinch -= value; } }
        public static event SwipeEndHandler On_SwipeEnd { add { Use(); swipeEnd += value; } remove { swipeEnd -= value; } }

        private const float MoveThreshold = 5f;
        private const float MaxTapTime = 1f;
        private const float DoubleTapTime = 0.3f;

        private static bool uiCompatibility = true;
        private static bool uiDetection = true;
        private static bool pinchEnabled = true;
        private static LayerMask pickableLayers = 1;

        private sealed class Finger
        {
            public Gesture g;
            public Vector2 lastPosition;
            public float startTime;
            public bool moved;
            public bool seen;
        }

        private static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
        private static float lastPinchDistance = -1f;
        private static float lastTapTime = -10f;

        static EasyTouch()
        {
            UnityEngine.StandIn.Engine.Resetting += () =>
            {
                touchStart = null; touchDown = null; touchUp = null;
                simpleTap = null; pinch = null; swipeEnd = null;
                fingers.Clear();
                lastPinchDistance = -1f;
                lastTapTime = -10f;
                uiCompatibility = uiDetection = pinchEnabled = true;
                pickableLayers = 1;
            };
        }

        public static void SetUICompatibily(bool value) { uiCompatibility = value; }
        public static bool GetUIComptability() { return uiCompatibility; }
        public static void SetEnableUIDetection(bool value) { uiDetection = value; }
        public static bool GetEnableUIDetection() { return uiDetection; }
        public static void Set3DPickableLayer(LayerMask mask) { pickableLayers = mask; }
        public static LayerMask Get3DPickableLayer() { return pickableLayers; }
        public static void SetEnablePinch(bool enable) { pinchEnabled = enable; }

        internal static void Use() { PluginRunner.Use(Tick); }

        /// <summary>Reads this frame's fingers from Input and raises the gestures they make.</summary>
        private static void Tick()
        {
            var current = new List<(int id, Vector2 pos, TouchPhase phase)>();
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.GetTouch(i);
                    current.Add((t.fingerId, t.position, t.phase));
                }
            }
            else if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                var phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began : Input.GetMouseButtonUp(0) ? TouchPhase.Ended : TouchPhase.Moved;
                current.Add((0, (Vector2)Input.mousePosition, phase));
            }

            foreach (var f in fingers.Values)
            {
                f.seen = false;
            }
            int count = current.Count;
            foreach (var (id, pos, phase) in current)
            {
                Finger f;
                bool isNew = !fingers.TryGetValue(id, out f);
                if (isNew)
                {
                    f = Begin(id, pos, count);
                }
                f.seen = true;
                bool ending = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
                if (!isNew || phase != TouchPhase.Began)
                {
                    Update(f, pos, count, !ending);
                }
                if (ending)
                {
                    End(f);
                }
            }
            // A finger gone without an Ended phase has been lifted where it was last seen.
            foreach (var f in new List<Finger>(fingers.Values))
            {
                if (!f.seen)
                {
                    End(f);
                }
            }
            UpdatePinch();
        }

        private static Finger Begin(int id, Vector2 pos, int count)
        {
            var g = new Gesture { fingerIndex = id, startPosition = pos, position = pos, touchCount = count };
            Pick(g);
            var f = new Finger { g = g, lastPosition = pos, startTime = Time.time };
            fingers[id] = f;
            Raise(EvtType.On_TouchStart, g);
            return f;
        }

        /// <summary>Moves the finger; while it is still down, raises TouchDown and the drag or swipe.</summary>
        private static void Update(Finger f, Vector2 pos, int count, bool down)
        {
            var g = f.g;
            g.touchCount = count;
            g.position = pos;
            g.deltaPosition = pos - f.lastPosition;
            g.swipeVector = g.deltaPosition;
            g.deltaTime = Time.deltaTime;
            g.actionTime = Time.time - f.startTime;
            f.lastPosition = pos;
            if (!f.moved && (pos - g.startPosition).magnitude > MoveThreshold)
            {
                f.moved = true;
                if (down)
                {
                    RaiseMove(EvtType.On_DragStart, EvtType.On_SwipeStart, g);
                }
            }
            if (!down)
            {
                return;
            }
            Raise(EvtType.On_TouchDown, g);
            if (f.moved && g.deltaPosition != Vector2.zero)
            {
                SetSwipe(g, g.position - g.startPosition);
                RaiseMove(EvtType.On_Drag, EvtType.On_Swipe, g);
            }
        }

        private static void End(Finger f)
        {
            fingers.Remove(f.g.fingerIndex);
            var g = f.g;
            g.actionTime = Time.time - f.startTime;
            g.deltaPosition = Vector2.zero;
            // A tap is told before the touch ends, so a handler of the tap still sees the state
            // that the touch's end is about to change (an open row closes on touch up).
            if (!f.moved && g.actionTime <= MaxTapTime)
            {
                bool doubleTap = Time.time - lastTapTime <= DoubleTapTime;
                lastTapTime = doubleTap ? -10f : Time.time;
                Raise(doubleTap ? EvtType.On_DoubleTap : EvtType.On_SimpleTap, g);
            }
            Raise(EvtType.On_TouchUp, g);
            if (f.moved)
            {
                SetSwipe(g, g.position - g.startPosition);
                g.swipeVector = g.position - g.startPosition;
                RaiseMove(EvtType.On_DragEnd, EvtType.On_SwipeEnd, g);
            }
        }

        private static void UpdatePinch()
        {
            if (fingers.Count != 2 || !pinchEnabled)
            {
                lastPinchDistance = -1f;
                return;
            }
            var two = new List<Finger>(fingers.Values);
            float distance = Vector2.Distance(two[0].g.position, two[1].g.position);
            if (lastPinchDistance >= 0f && distance != lastPinchDistance)
            {
                var g = two[0].g.Copy(EvtType.On_Pinch);
                g.touchCount = 2;
                g.deltaPinch = distance - lastPinchDistance;
                g.position = (two[0].g.position + two[1].g.position) / 2f;
                Raise(EvtType.On_Pinch, g);
            }
            lastPinchDistance = distance;
        }

        /// <summary>A moving finger drags what it picked (3D object or UI element) and swipes when it
        /// picked no 3D object, so a swipe over UI is both.</summary>
        private static void RaiseMove(EvtType drag, EvtType swipe, Gesture g)
        {
            if (g.pickedObject != null || g.pickedUIElement != null)
            {
                Raise(drag, g);
            }
            if (g.pickedObject == null)
            {
                Raise(swipe, g);
            }
        }

        private static void SetSwipe(Gesture g, Vector2 v)
        {
            g.swipeLength = v.magnitude;
            if (g.swipeLength == 0f)
            {
                g.swipe = SwipeDirection.None;
                return;
            }
            // Eight sectors of 45 degrees around the swipe's angle.
            float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
            int sector = Mathf.RoundToInt((angle + 360f) % 360f / 45f) % 8;
            g.swipe = new[] { SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft,
                SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight }[sector];
        }

        private static void Pick(Gesture g)
        {
            Camera cam = Camera.main;
            g.pickedCamera = cam;
            RaycastHit hit;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(g.position), out hit, float.PositiveInfinity, pickableLayers))
            {
                g.pickedObject = hit.collider.gameObject;
            }
            if (uiDetection)
            {
                var results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = g.position }, results);
                if (results.Count > 0)
                {
                    g.pickedUIElement = results[0].gameObject;
                    g.isOverGui = true;
                }
            }
        }

        private static void Raise(EvtType evt, Gesture source)
        {
            var g = source.Copy(evt);
            // Only these six gesture types reach static C# handlers here. Drag, swipe start,
            // swipe, double tap and every other type reach only EasyTouchTrigger receivers,
            // whereas EasyTouch has a static event for each of them.
            Delegate handler = evt switch
            {
                EvtType.On_TouchStart => touchStart,
                EvtType.On_TouchDown => touchDown,
                EvtType.On_TouchUp => touchUp,
                EvtType.On_SimpleTap => simpleTap,
                EvtType.On_Pinch => pinch,
                EvtType.On_SwipeEnd => swipeEnd,
                _ => null,
            };
            if (handler != null)
            {
                foreach (var d in handler.GetInvocationList())
                {
                    // Each handler runs in its own try, so the next ones still run after one
                    // throws. The exception is logged unwrapped from the TargetInvocationException
                    // that DynamicInvoke adds. EasyTouch calls its events directly, so there an
                    // exception is not caught per handler.
                    try
                    {
                        d.DynamicInvoke(g);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
            }
            EasyTouchTrigger.Raise(g);
        }
    }
}
