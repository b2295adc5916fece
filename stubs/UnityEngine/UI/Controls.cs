// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup, Slider, InputField,
// Dropdown, ScrollRect (Unity engine). Their events fire as in Unity: a click invokes onClick or flips
// a toggle, setting a value fires onValueChanged when it changes, an input field takes typed characters
// through onValidateInput and characterLimit and fires onEndEdit when it loses focus. Nothing is drawn;
// a dropdown's list is not built (the host picks an option with Engine.Type).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
        ISelectHandler, IDeselectHandler
    {
        [SerializeField]
        private bool m_Interactable = true;
        public Graphic targetGraphic;

        /// <summary>
        /// Setting this to false here leaves the object selected, while Unity's setter also clears
        /// the EventSystem selection when this is the selected object and refreshes the transition.
        /// </summary>
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        /// <summary>Interactable, and so are the CanvasGroups above it (up to one that ignores its parents).</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable)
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

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es != null && !es.alreadySelecting)
            {
                es.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                Select();
            }
        }

        /// <summary>
        /// These do nothing in this stub, while in Unity they track the pressed, highlighted and
        /// selected states and play the colour or sprite transition.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    /// <summary>
    /// Unlike Unity's Button, this one has no submit handler, so a submit event from the keyboard
    /// or a gamepad does not invoke onClick.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField]
        private ToggleGroup m_Group;
        [SerializeField]
        private bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
            ShowGraphic();
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (m_IsOn)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            ShowGraphic();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        private void ShowGraphic()
        {
            if (graphic != null)
            {
                // The change is always instant here, while Unity fades the checkmark over a short
                // time when the toggle transition is set to fade.
                graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
            }
        }

        private void InternalToggle()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                InternalToggle();
            }
        }
    }

    /// <summary>
    /// Unlike Unity's ToggleGroup, nothing here turns a toggle on when the group starts with none
    /// on and allowSwitchOff is false.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // Unity throws here when the toggle is null or not registered in the group, while this
            // stub turns the others off regardless.
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t == toggle)
                {
                    continue;
                }
                if (sendCallback)
                {
                    t.isOn = false;
                }
                else
                {
                    t.SetIsOnWithoutNotify(false);
                }
            }
        }

        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public bool AnyTogglesOn() { return m_Toggles.Exists(t => t.isOn); }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public Direction direction = Direction.LeftToRight;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private bool m_WholeNumbers;
        [SerializeField]
        private float m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers)
            {
                v = Mathf.Round(v);
            }
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            if (sendCallback)
            {
                onValueChanged.Invoke(v);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }

        /// <summary>A drag along the slider moves the value by the drag over the slider's length.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || rectTransform == null)
            {
                return;
            }
            bool vertical = direction == Direction.BottomToTop || direction == Direction.TopToBottom;
            bool reverse = direction == Direction.RightToLeft || direction == Direction.TopToBottom;
            float length = vertical ? rectTransform.rect.height : rectTransform.rect.width;
            // Unity sets the value from where the pointer is over the handle's area, and a press
            // off the handle jumps there. This stub only adds the drag's delta, so a press alone
            // never moves the value.
            float d = vertical ? eventData.delta.y : eventData.delta.x;
            if (length > 0f)
            {
                normalizedValue += (reverse ? -d : d) / length;
            }
        }

        private RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        public Text textComponent;
        public Graphic placeholder;
        /// <summary>
        /// This is a plain field here, while Unity's contentType setter also sets lineType,
        /// inputType and the character validation to match.
        /// </summary>
        public ContentType contentType = ContentType.Standard;
        public InputType inputType = InputType.Standard;
        public LineType lineType = LineType.SingleLine;
        public bool readOnly;
        public char asteriskChar = '*';
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnValidateInput onValidateInput;
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private int m_CharacterLimit;
        private bool m_Focused;
        private int m_Caret;
        private int m_Anchor;

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
                {
                    text = m_Text.Substring(0, m_CharacterLimit);
                }
            }
        }

        public bool multiLine { get { return lineType != LineType.SingleLine; } }
        public bool isFocused { get { return m_Focused; } }
        public bool wasCanceled { get; private set; }
        public int caretPosition { get { return m_Caret; } set { m_Caret = m_Anchor = Mathf.Clamp(value, 0, m_Text.Length); } }
        public int selectionAnchorPosition { get { return m_Anchor; } set { m_Anchor = Mathf.Clamp(value, 0, m_Text.Length); } }
        public int selectionFocusPosition { get { return m_Caret; } set { m_Caret = Mathf.Clamp(value, 0, m_Text.Length); } }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        private void SetText(string value, bool sendCallback)
        {
            // Unity passes a text set this way through onValidateInput or the content type's
            // validation, character by character. This stub only drops line breaks on a
            // single-line field and cuts the text to characterLimit.
            value = value ?? "";
            if (!multiLine)
            {
                value = value.Replace("\n", "").Replace("\r", "");
            }
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
            {
                value = value.Substring(0, m_CharacterLimit);
            }
            if (m_Text == value)
            {
                return;
            }
            m_Text = value;
            m_Caret = Math.Min(m_Caret, m_Text.Length);
            m_Anchor = Math.Min(m_Anchor, m_Text.Length);
            UpdateLabel();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Text);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            // Unity ends editing here, which fires onEndEdit. This stub only drops the focus, so
            // disabling a focused field sends nothing.
            m_Focused = false;
            base.OnDisable();
        }

        private void UpdateLabel()
        {
            if (textComponent != null)
            {
                bool hide = contentType == ContentType.Password || contentType == ContentType.Pin || inputType == InputType.Password;
                textComponent.text = hide ? new string(asteriskChar, m_Text.Length) : m_Text;
            }
            if (placeholder != null)
            {
                placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || m_Focused)
            {
                return;
            }
            // Focus takes effect at once here, while Unity activates the field on the next update
            // and opens the touch screen keyboard where there is one.
            m_Focused = true;
            wasCanceled = false;
            m_Anchor = m_Text.Length;
            m_Caret = 0;
        }

        public void DeactivateInputField()
        {
            if (!m_Focused)
            {
                return;
            }
            m_Focused = false;
            m_Caret = m_Anchor = m_Text.Length;
            onEndEdit.Invoke(m_Text);
        }

        /// <summary>One typed character, as Unity's Append: validation (given the anchor end of the
        /// selection as the index), then it replaces the selection. Focusing selects all, anchor at the end.</summary>
        internal void Append(char c)
        {
            if (readOnly || !m_Focused)
            {
                return;
            }
            if (onValidateInput != null)
            {
                c = onValidateInput(m_Text, m_Anchor, c);
            }
            else if (!Valid(c))
            {
                return;
            }
            if (c == '\0')
            {
                return;
            }
            int start = Math.Min(m_Anchor, m_Caret), end = Math.Max(m_Anchor, m_Caret);
            string t = m_Text.Remove(start, end - start);
            if (m_CharacterLimit > 0 && t.Length >= m_CharacterLimit)
            {
                return;
            }
            t = t.Insert(start, c.ToString());
            m_Caret = m_Anchor = start + 1;
            SetText(t, true);
            m_Caret = m_Anchor = Math.Min(start + 1, m_Text.Length);
        }

        private bool Valid(char c)
        {
            switch (contentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    return char.IsDigit(c) || (c == '-' && m_Caret == 0 && contentType == ContentType.IntegerNumber);
                case ContentType.DecimalNumber:
                    return char.IsDigit(c) || (c == '-' && m_Caret == 0) || (c == '.' && !m_Text.Contains("."));
                case ContentType.Alphanumeric:
                    return char.IsLetterOrDigit(c);
                default:
                    return multiLine || (c != '\n' && c != '\r');
            }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ActivateInputField();
            }
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        public Text captionText;
        public Image captionImage;
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField]
        private int m_Value;
        private List<OptionData> m_Options = new List<OptionData>();
        private bool m_Shown;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        private void Set(int input, bool sendCallback)
        {
            int v = m_Options.Count == 0 ? 0 : Mathf.Clamp(input, 0, m_Options.Count - 1);
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            RefreshShownValue();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Value);
            }
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : new OptionData();
            if (captionText != null)
            {
                captionText.text = data.text ?? "";
            }
            if (captionImage != null)
            {
                captionImage.sprite = data.image;
                captionImage.enabled = data.image != null;
            }
        }

        public void Show()
        {
            if (IsActive() && IsInteractable())
            {
                // Only a flag is set here, while Unity builds and shows the option list.
                m_Shown = true;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
    }

    /// <summary>Drags move the content (anchoredPosition) on the enabled axes; normalized positions are
    /// worked out from the content's and the viewport's sizes as Unity does (0 = left/bottom).</summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>
        /// Elastic acts like Unrestricted here: content dragged past its edges is not pulled back,
        /// and there is no inertia after a drag, unlike Unity.
        /// </summary>
        public MovementType movementType = MovementType.Elastic;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        private Vector2 m_Velocity;
        private bool m_Dragging;

        public RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        // Free room on an axis: content size minus view size, and where the content's low edge sits
        // relative to the view's low edge.
        private bool Measure(int axis, out float room, out float offset)
        {
            room = offset = 0f;
            RectTransform view = viewRect;
            if (content == null || view == null)
            {
                return false;
            }
            Rect c = content.rect, v = view.rect;
            Vector3 cMin = view.InverseTransformPoint(content.TransformPoint(new Vector3(c.xMin, c.yMin)));
            room = axis == 0 ? c.width - v.width : c.height - v.height;
            offset = axis == 0 ? v.xMin - cMin.x : v.yMin - cMin.y;
            return true;
        }

        private float GetNormalizedPosition(int axis)
        {
            if (!Measure(axis, out float room, out float offset))
            {
                return 0f;
            }
            if (room <= 0f)
            {
                return offset > 0f ? 1f : 0f;
            }
            return offset / room;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (!Measure(axis, out float room, out float offset))
            {
                return;
            }
            float shift = value * Mathf.Max(room, 0f) - offset;
            if (Mathf.Abs(shift) > 0.0001f)
            {
                Vector2 p = content.anchoredPosition;
                p[axis] -= shift;
                content.anchoredPosition = p;
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { m_Velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData) { m_Dragging = eventData.button == PointerEventData.InputButton.Left && IsActive(); }
        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Dragging)
            {
                Move(eventData.delta);
                float dt = Time.unscaledDeltaTime > 0f ? Time.unscaledDeltaTime : 1f / 30f;
                m_Velocity = eventData.delta / dt;
            }
        }

        private void Move(Vector2 delta)
        {
            if (content == null)
            {
                return;
            }
            if (!horizontal)
            {
                delta.x = 0f;
            }
            if (!vertical)
            {
                delta.y = 0f;
            }
            if (delta == Vector2.zero)
            {
                return;
            }
            // The drag delta is in screen pixels and goes straight into anchoredPosition. Unity
            // first converts the pointer position into the view's local space, so the two differ
            // when the canvas is scaled.
            content.anchoredPosition += delta;
            if (movementType == MovementType.Clamped)
            {
                if (horizontal) { horizontalNormalizedPosition = Mathf.Clamp01(horizontalNormalizedPosition); }
                if (vertical) { verticalNormalizedPosition = Mathf.Clamp01(verticalNormalizedPosition); }
            }
            onValueChanged.Invoke(normalizedPosition);
        }
    }
}
