// Host side of the engine stand-in (not Unity API), UI part: the user's input. It stands in for the
// finger, the keyboard and Unity's StandaloneInputModule, which turn presses into pointer events.
//   Click(GameObject|string)  pointer enter, down, up, click sent now as the input module sends them
//                             (down/click bubble to the nearest ancestor that handles them), OnMouseDown,
//                             OnMouseUp, OnMouseUpAsButton to an object with a Collider, and a tap in
//                             Input over the next two frames (touch Began + mouse down, then Ended + up).
//   Type(string, string)      an InputField: focus, each character through onValidateInput and
//                             characterLimit (the first replaces the old text), then focus leaves
//                             (onEndEdit). A Dropdown picks the option with that text (or index), a
//                             Slider takes the number, a Toggle "on"/"off".
//   Key(KeyCode|string)       key down for one frame (GetKeyDown, GetKey), up the next (GetKeyUp).
//   Swipe(string, Vector2)    a touch that starts on the object (or the screen centre for null/"") and
//                             moves in 5 frames by the vector (a unit-length direction means 40% of the
//                             shorter screen side), with pointer down, begin drag, drag, end drag, up.
//   FindVisible(string)       the active, visible object with that name or path ("Page/Frame/BtnOK"
//                             matches the end of the path); of several, the one drawn on top.
//   DescribeUI()              one line per visible button, field, toggle, dropdown, slider, text or
//                             other clickable object, with its path and what it shows.
// Input advances on FrameStarting: one-frame flags clear and the next scheduled input step applies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        private static bool s_InputHooked;
        private static readonly List<List<Action>> s_InputSchedule = new List<List<Action>>();
        private static int s_PointerToken;

        private static void HookInput()
        {
            if (s_InputHooked)
            {
                return;
            }
            s_InputHooked = true;
            FrameStarting += InputFrame;
            Resetting += ResetInput;
        }

        private static void InputFrame()
        {
            Input.s_Down.Clear();
            Input.s_Up.Clear();
            Input.inputString = "";
            Input.s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < Input.s_Touches.Count; i++)
            {
                Touch t = Input.s_Touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                t.deltaTime = Time.deltaTime;
                Input.s_Touches[i] = t;
            }
            if (s_InputSchedule.Count > 0)
            {
                List<Action> now = s_InputSchedule[0];
                s_InputSchedule.RemoveAt(0);
                foreach (Action a in now)
                {
                    a();
                }
            }
        }

        private static void ResetInput()
        {
            s_InputSchedule.Clear();
            Input.s_Held.Clear();
            Input.s_Down.Clear();
            Input.s_Up.Clear();
            Input.s_Touches.Clear();
            Input.s_MousePosition = null;
            EventSystem.ResetStatic();
        }

        // Runs the action at the start of the frame `frames` from now (1 = the next Step).
        private static void AtFrame(int frames, Action action)
        {
            HookInput();
            while (s_InputSchedule.Count < frames)
            {
                s_InputSchedule.Add(new List<Action>());
            }
            s_InputSchedule[frames - 1].Add(action);
        }

        private static void SetTouch(TouchPhase phase, Vector2 position, Vector2 delta)
        {
            var t = new Touch { fingerId = 0, position = position, rawPosition = position, deltaPosition = delta, phase = phase, tapCount = 1, deltaTime = Time.deltaTime, pressure = 1f, maximumPossiblePressure = 1f };
            int i = Input.s_Touches.FindIndex(x => x.fingerId == 0);
            if (i >= 0)
            {
                Input.s_Touches[i] = t;
            }
            else
            {
                Input.s_Touches.Add(t);
            }
            Input.s_MousePosition = new Vector3(position.x, position.y, 0f);
            if (phase == TouchPhase.Began)
            {
                Input.s_Held.Add(KeyCode.Mouse0);
                Input.s_Down.Add(KeyCode.Mouse0);
            }
            else if (phase == TouchPhase.Ended)
            {
                Input.s_Held.Remove(KeyCode.Mouse0);
                Input.s_Up.Add(KeyCode.Mouse0);
            }
        }

        // ---- finding objects ----

        private static bool IsVisible(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (g.alpha <= 0f)
                    {
                        return false;
                    }
                    if (g.ignoreParentGroups)
                    {
                        break;
                    }
                }
            }
            return true;
        }

        // Visible objects in drawing order: roots in creation order, each depth first.
        private static List<GameObject> VisibleObjects()
        {
            var list = new List<GameObject>();
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
            {
                if (t.parent == null)
                {
                    Collect(t, list);
                }
            }
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            if (!IsVisible(t.gameObject))
            {
                return;
            }
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), list);
            }
        }

        /// <summary>The path of names from the root, joined by '/'.</summary>
        public static string PathOf(GameObject go)
        {
            var sb = new StringBuilder(go.name);
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                sb.Insert(0, t.name + "/");
            }
            return sb.ToString();
        }

        private static bool PathMatches(GameObject go, string[] parts)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static int SortingOrder(GameObject go)
        {
            Canvas c = go.GetComponentInParent<Canvas>();
            return c != null ? c.sortingOrder : 0;
        }

        /// <summary>The visible object with that name or path end; of several, the one drawn on top
        /// (highest canvas sortingOrder, then the latest in drawing order). Null if none.</summary>
        public static GameObject FindVisible(string nameOrPath)
        {
            if (string.IsNullOrEmpty(nameOrPath))
            {
                return null;
            }
            string[] parts = nameOrPath.Trim('/').Split('/');
            GameObject best = null;
            int bestOrder = int.MinValue;
            foreach (GameObject go in VisibleObjects())
            {
                if (PathMatches(go, parts))
                {
                    int order = SortingOrder(go);
                    if (best == null || order >= bestOrder)
                    {
                        best = go;
                        bestOrder = order;
                    }
                }
            }
            return best;
        }

        /// <summary>Where the object is on the screen: a UI object's rect centre (overlay canvases are in
        /// pixels), other objects through Camera.main; the screen centre when off screen.</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            Vector3 p = go.transform.position;
            if (go.transform is RectTransform rt)
            {
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                p = (corners[0] + corners[2]) * 0.5f;
            }
            Canvas canvas = go.GetComponentInParent<Canvas>();
            if ((canvas == null || canvas.rootCanvas.renderMode == RenderMode.WorldSpace) && Camera.main != null)
            {
                p = Camera.main.WorldToScreenPoint(p);
            }
            if (float.IsNaN(p.x) || float.IsNaN(p.y) || p.x < 0f || p.y < 0f || p.x > ScreenWidth || p.y > ScreenHeight)
            {
                return new Vector2(ScreenWidth / 2f, ScreenHeight / 2f);
            }
            return new Vector2(p.x, p.y);
        }

        // ---- pointer ----

        private static PointerEventData NewPointer(GameObject go, Vector2 pos)
        {
            var raycast = new RaycastResult { gameObject = go, screenPosition = pos, worldPosition = go != null ? go.transform.position : Vector3.zero };
            return new PointerEventData(EventSystem.current)
            {
                position = pos,
                pressPosition = pos,
                pointerId = 0,
                button = PointerEventData.InputButton.Left,
                pointerCurrentRaycast = raycast,
                pointerPressRaycast = raycast,
                clickTime = Time.unscaledTime
            };
        }

        private static void PointerDown(PointerEventData ped, GameObject go)
        {
            EventSystem.s_PointerOver = go;
            EventSystem.s_PointerPosition = ped.position;
            if (go == null)
            {
                return;
            }
            ped.pointerEnter = go;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ped.hovered.Add(t.gameObject);
                ExecuteEvents.Execute(t.gameObject, ped, ExecuteEvents.pointerEnterHandler);
            }
            ped.eligibleForClick = true;
            ped.delta = Vector2.zero;
            ped.dragging = false;
            EventSystem es = EventSystem.current;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject)
            {
                es.SetSelectedGameObject(null, ped);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, ped, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            }
            ped.pointerPress = pressed;
            ped.rawPointerPress = go;
            ped.clickCount = 1;
            ped.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (ped.pointerDrag != null)
            {
                ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.initializePotentialDrag);
            }
        }

        private static void PointerMove(PointerEventData ped, Vector2 delta)
        {
            ped.position += delta;
            ped.delta = delta;
            EventSystem.s_PointerPosition = ped.position;
            var raycast = ped.pointerCurrentRaycast;
            raycast.screenPosition = ped.position;
            ped.pointerCurrentRaycast = raycast;
            if (ped.pointerDrag == null)
            {
                return;
            }
            if (!ped.dragging)
            {
                ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.beginDragHandler);
                ped.dragging = true;
                if (ped.pointerPress != ped.pointerDrag)
                {
                    ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerUpHandler);
                    ped.eligibleForClick = false;
                    ped.pointerPress = null;
                    ped.rawPointerPress = null;
                }
            }
            ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.dragHandler);
        }

        private static void PointerUp(PointerEventData ped, GameObject go)
        {
            if (go != null)
            {
                ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerUpHandler);
                GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
                if (ped.pointerPress != null && ped.pointerPress == clickHandler && ped.eligibleForClick && !ped.dragging)
                {
                    ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerClickHandler);
                }
                else if (ped.pointerDrag != null && ped.dragging)
                {
                    ExecuteEvents.ExecuteHierarchy(go, ped, ExecuteEvents.dropHandler);
                }
                if (ped.pointerDrag != null && ped.dragging)
                {
                    ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.endDragHandler);
                }
                foreach (GameObject h in ped.hovered.ToArray())
                {
                    ExecuteEvents.Execute(h, ped, ExecuteEvents.pointerExitHandler);
                }
            }
            ped.hovered.Clear();
            ped.pointerEnter = null;
            ped.eligibleForClick = false;
            ped.pointerPress = null;
            ped.rawPointerPress = null;
            ped.dragging = false;
            ped.pointerDrag = null;
        }

        // The host's pointer stays "over" the object until the frame after the touch ends.
        private static void ReleasePointerLater(int frames)
        {
            int token = ++s_PointerToken;
            AtFrame(frames, () =>
            {
                if (token == s_PointerToken)
                {
                    EventSystem.s_PointerOver = null;
                }
            });
        }

        /// <summary>Taps the object: pointer events now, a touch in Input over the next two frames.
        /// False if the object is missing or not visible.</summary>
        public static bool Click(GameObject go)
        {
            HookInput();
            if (!IsVisible(go))
            {
                return false;
            }
            Vector2 pos = ScreenPointOf(go);
            PointerEventData ped = NewPointer(go, pos);
            PointerDown(ped, go);
            PointerUp(ped, go);
            MouseOnCollider(go);
            AtFrame(1, () => SetTouch(TouchPhase.Began, pos, Vector2.zero));
            AtFrame(2, () => SetTouch(TouchPhase.Ended, pos, Vector2.zero));
            ReleasePointerLater(3);
            return true;
        }

        // Unity sends these to the scripts of the collider under the pointer (press, release, and release
        // over the one pressed).
        private static void MouseOnCollider(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            if (c == null || !c.enabled)
            {
                return;
            }
            go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Taps the visible object with that name or path; false if there is none.</summary>
        public static bool Click(string nameOrPath)
        {
            return Click(FindVisible(nameOrPath));
        }

        /// <summary>A touch from the object (or the screen centre) moving by the vector over five frames.</summary>
        public static bool Swipe(string nameOrPath, Vector2 direction)
        {
            HookInput();
            GameObject go = FindVisible(nameOrPath);
            if (go == null && !string.IsNullOrEmpty(nameOrPath))
            {
                return false;
            }
            Vector2 start = go != null ? ScreenPointOf(go) : new Vector2(ScreenWidth / 2f, ScreenHeight / 2f);
            Vector2 move = direction.magnitude <= 1.0001f ? direction.normalized * (0.4f * Math.Min(ScreenWidth, ScreenHeight)) : direction;
            const int steps = 5;
            Vector2 step = move / steps;
            PointerEventData ped = NewPointer(go, start);
            AtFrame(1, () =>
            {
                SetTouch(TouchPhase.Began, start, Vector2.zero);
                PointerDown(ped, go);
            });
            for (int i = 1; i <= steps; i++)
            {
                Vector2 at = start + step * i;
                AtFrame(1 + i, () =>
                {
                    SetTouch(TouchPhase.Moved, at, step);
                    if (go != null)
                    {
                        PointerMove(ped, step);
                    }
                });
            }
            AtFrame(steps + 2, () =>
            {
                SetTouch(TouchPhase.Ended, start + move, Vector2.zero);
                PointerUp(ped, go);
            });
            ReleasePointerLater(steps + 3);
            return true;
        }

        // ---- keyboard and text ----

        /// <summary>The key goes down at the next frame and up at the one after.</summary>
        public static void Key(KeyCode key)
        {
            AtFrame(1, () =>
            {
                Input.s_Held.Add(key);
                Input.s_Down.Add(key);
            });
            AtFrame(2, () =>
            {
                Input.s_Held.Remove(key);
                Input.s_Up.Add(key);
            });
        }

        /// <summary>A key by Unity name ("escape", "1", "a", "space") or KeyCode name ("Escape").</summary>
        public static void Key(string name)
        {
            Key(Input.KeyFromName(name));
        }

        /// <summary>Types into the visible InputField (or sets the Dropdown, Slider or Toggle) with that
        /// name or path, on the object or below it. False if there is none or it takes no input.</summary>
        public static bool Type(string nameOrPath, string text)
        {
            HookInput();
            GameObject go = FindVisible(nameOrPath);
            if (go == null)
            {
                return false;
            }
            text = text ?? "";
            GameObject sender = UnityEngine.Events.PersistentCall.s_Sender;
            UnityEngine.Events.PersistentCall.s_Sender = go;
            try
            {
                return TypeAt(go, text);
            }
            finally
            {
                UnityEngine.Events.PersistentCall.s_Sender = sender;
            }
        }

        private static bool TypeAt(GameObject go, string text)
        {
            InputField field = go.GetComponentInChildren<InputField>();
            if (field != null)
            {
                return TypeInto(field, text);
            }
            Dropdown dropdown = go.GetComponentInChildren<Dropdown>();
            if (dropdown != null)
            {
                int index = dropdown.options.FindIndex(o => o.text == text);
                if (index < 0 && !(int.TryParse(text, out index) && index >= 0 && index < dropdown.options.Count))
                {
                    return false;
                }
                dropdown.value = index;
                return true;
            }
            Slider slider = go.GetComponentInChildren<Slider>();
            if (slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
            {
                slider.value = v;
                return true;
            }
            Toggle toggle = go.GetComponentInChildren<Toggle>();
            if (toggle != null)
            {
                string t = text.Trim().ToLowerInvariant();
                toggle.isOn = t == "on" || t == "true" || t == "1" || t == "yes";
                return true;
            }
            return false;
        }

        private static bool TypeInto(InputField field, string text)
        {
            if (!field.IsActive() || !field.IsInteractable())
            {
                return false;
            }
            EventSystem es = EventSystem.current;
            es.SetSelectedGameObject(field.gameObject);
            field.ActivateInputField();
            if (!field.isFocused)
            {
                return false;
            }
            field.selectionAnchorPosition = field.text.Length;
            field.selectionFocusPosition = 0;
            if (text.Length == 0)
            {
                field.text = "";
            }
            foreach (char c in text)
            {
                field.Append(c);
            }
            AtFrame(1, () => Input.inputString = text);
            if (es.currentSelectedGameObject == field.gameObject)
            {
                es.SetSelectedGameObject(null);
            }
            field.DeactivateInputField();
            return true;
        }

        // ---- describing ----

        private static string Quote(string s)
        {
            s = s ?? "";
            return "\"" + s.Replace("\n", "\\n") + "\"";
        }

        private static string LabelOf(GameObject go)
        {
            foreach (Text t in go.GetComponentsInChildren<Text>())
            {
                if (t.enabled && !string.IsNullOrEmpty(t.text))
                {
                    return " " + Quote(t.text);
                }
            }
            return "";
        }

        /// <summary>The visible UI, one line each: "button Path "label"", "field Path "text"",
        /// "toggle Path on|off "label"", "dropdown Path "shown" [a|b]", "slider Path 0.5 [0..1]",
        /// "text Path "text"", "clickable Path" (other pointer handlers, EventTrigger, a Collider).</summary>
        public static string DescribeUI()
        {
            var sb = new StringBuilder();
            var controls = new HashSet<Transform>();
            foreach (GameObject go in VisibleObjects())
            {
                bool inControl = false;
                for (Transform t = go.transform.parent; t != null && !inControl; t = t.parent)
                {
                    inControl = controls.Contains(t);
                }
                string path = PathOf(go);
                string line = null;
                var field = go.GetComponent<InputField>();
                var dropdown = go.GetComponent<Dropdown>();
                var toggle = go.GetComponent<Toggle>();
                var slider = go.GetComponent<Slider>();
                var button = go.GetComponent<Button>();
                var text = go.GetComponent<Text>();
                if (field != null && field.enabled)
                {
                    string ph = field.placeholder is Text p ? " (placeholder " + Quote(p.text) + ")" : "";
                    line = "field " + path + " " + Quote(field.text) + ph + (field.interactable ? "" : " (disabled)");
                }
                else if (dropdown != null && dropdown.enabled)
                {
                    var names = dropdown.options.ConvertAll(o => o.text);
                    string shown = dropdown.value < names.Count ? names[dropdown.value] : "";
                    line = "dropdown " + path + " " + Quote(shown) + " [" + string.Join("|", names) + "]";
                }
                else if (toggle != null && toggle.enabled)
                {
                    line = "toggle " + path + (toggle.isOn ? " on" : " off") + LabelOf(go);
                }
                else if (slider != null && slider.enabled)
                {
                    line = "slider " + path + " " + slider.value.ToString(CultureInfo.InvariantCulture) + " [" +
                        slider.minValue.ToString(CultureInfo.InvariantCulture) + ".." + slider.maxValue.ToString(CultureInfo.InvariantCulture) + "]";
                }
                else if (button != null && button.enabled)
                {
                    line = "button " + path + LabelOf(go) + (button.IsInteractable() ? "" : " (disabled)");
                }
                else if (ExecuteEvents.CanHandleEvent<IPointerClickHandler>(go) || ExecuteEvents.CanHandleEvent<IPointerDownHandler>(go) || go.GetComponent<Collider>() != null)
                {
                    line = "clickable " + path + LabelOf(go);
                }
                if (line != null)
                {
                    controls.Add(go.transform);
                }
                else if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && !inControl)
                {
                    line = "text " + path + " " + Quote(text.text);
                }
                if (line != null && !(inControl && line.StartsWith("clickable ")))
                {
                    sb.AppendLine(line);
                }
            }
            return sb.ToString();
        }
    }
}
