// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, InputField,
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
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        [SerializeField]
        private bool m_Interactable = true;
        public Graphic targetGraphic;
        public Transition transition = Transition.ColorTint;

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

        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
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

        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None, Fade }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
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

        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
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
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.FindAll(t => t.isOn); }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (sendCallback)
                {
                    t.isOn = false;
                }
                else
                {
                    t.SetIsOnWithoutNotify(false);
                }
            }
            m_AllowSwitchOff = old;
        }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public RectTransform fillRect;
        public RectTransform handleRect;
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
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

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
            float d = vertical ? eventData.delta.y : eventData.delta.x;
            if (length > 0f)
            {
                normalizedValue += (reverse ? -d : d) / length;
            }
        }

        private RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        public RectTransform handleRect;
        public Direction direction = Direction.LeftToRight;
        public ScrollEvent onValueChanged = new ScrollEvent();
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private float m_Size = 0.2f;

        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public int numberOfSteps { get; set; }

        public float value
        {
            get { return m_Value; }
            set { SetValue(value, true); }
        }

        public void SetValueWithoutNotify(float input) { SetValue(input, false); }

        private void SetValue(float input, bool sendCallback)
        {
            float v = Mathf.Clamp01(input);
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
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IUpdateSelectedHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class EndEditEvent : UnityEvent<string> { }

        public Text textComponent;
        public Graphic placeholder;
        public ContentType contentType = ContentType.Standard;
        public InputType inputType = InputType.Standard;
        public CharacterValidation characterValidation = CharacterValidation.None;
        public LineType lineType = LineType.SingleLine;
        public bool readOnly;
        public char asteriskChar = '*';
        public float caretBlinkRate = 0.85f;
        public int caretWidth = 1;
        public bool shouldHideMobileInput;
        public Color selectionColor = new Color(168f / 255f, 206f / 255f, 1f, 192f / 255f);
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

        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        private void SetText(string value, bool sendCallback)
        {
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

        public void MoveTextEnd(bool shift) { m_Caret = m_Text.Length; if (!shift) { m_Anchor = m_Caret; } }
        public void MoveTextStart(bool shift) { m_Caret = 0; if (!shift) { m_Anchor = 0; } }
        public void ForceLabelUpdate() { UpdateLabel(); }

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

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable() && !m_Focused)
            {
                ActivateInputField();
            }
        }

        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }

    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        [Serializable]
        public class OptionDataList
        {
            public List<OptionData> options = new List<OptionData>();
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        public RectTransform template;
        public Text captionText;
        public Image captionImage;
        public Text itemText;
        public Image itemImage;
        public float alphaFadeSpeed = 0.15f;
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

        public bool IsExpanded { get { return m_Shown; } }

        public void SetValueWithoutNotify(int input) { Set(input, false); }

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

        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
            {
                m_Options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        public void AddOptions(List<Sprite> options)
        {
            foreach (Sprite s in options)
            {
                m_Options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void Show()
        {
            if (IsActive() && IsInteractable())
            {
                m_Shown = true;
            }
        }

        public void Hide() { m_Shown = false; }

        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { Show(); }
        public virtual void OnCancel(BaseEventData eventData) { Hide(); }
    }

    /// <summary>Drags move the content (anchoredPosition) on the enabled axes; normalized positions are
    /// worked out from the content's and the viewport's sizes as Unity does (0 = left/bottom).</summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;
        public ScrollbarVisibility horizontalScrollbarVisibility;
        public ScrollbarVisibility verticalScrollbarVisibility;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        private Vector2 m_Velocity;
        private bool m_Dragging;

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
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

        public void StopMovement() { m_Velocity = Vector2.zero; }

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

        public virtual void OnScroll(PointerEventData data)
        {
            Vector2 d = data.scrollDelta;
            d.y *= -1f;
            Move(d * scrollSensitivity);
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
