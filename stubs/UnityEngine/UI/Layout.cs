// Stand-in for UnityEngine.UI layout and canvas parts (Unity engine): LayoutElement, LayoutGroup,
// Horizontal/VerticalLayoutGroup, ContentSizeFitter, AspectRatioFitter, LayoutRebuilder,
// LayoutUtility, Mask, CanvasScaler, GraphicRaycaster, and UnityEngine.Canvas, CanvasGroup,
// RectOffset, RenderMode. Layout is real but plain: each LateUpdate
// a horizontal/vertical group places its active children one after another from its padding with
// its spacing and alignment, each at its preferred size (LayoutElement, Text, a nested group, else its
// current size); a ContentSizeFitter set to PreferredSize sizes its object to that. A CanvasScaler in
// ScaleWithScreenSize mode sets the canvas scaleFactor from Engine's screen size as Unity does, and
// sizes and scales the canvas so its children's world positions are screen pixels.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset() { }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        public override string ToString() { return "RectOffset (l:" + left + " r:" + right + " t:" + top + " b:" + bottom + ")"; }
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
            }
        }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1f;
        public float minHeight { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public static class LayoutUtility
    {
        /// <summary>A LayoutElement's preferred (or min) size, else a Text's or nested group's preferred
        /// size, else the object's current size.</summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            var le = rect.GetComponent<LayoutElement>();
            if (le != null && le.enabled)
            {
                float p = axis == 0 ? le.preferredWidth : le.preferredHeight;
                float m = axis == 0 ? le.minWidth : le.minHeight;
                if (p >= 0f || m >= 0f)
                {
                    return Mathf.Max(p, m);
                }
            }
            var g = rect.GetComponent<LayoutGroup>();
            if (g != null && g.enabled)
            {
                return g.GetPreferred(axis);
            }
            var t = rect.GetComponent<Text>();
            if (t != null && t.enabled)
            {
                return axis == 0 ? t.preferredWidth : t.preferredHeight;
            }
            // With no layout component this returns the object's current size, unlike Unity, whose
            // LayoutUtility gives 0 when nothing supplies a preferred size.
            return axis == 0 ? rect.rect.width : rect.rect.height;
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment = TextAnchor.UpperLeft;

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        protected List<RectTransform> Children()
        {
            var list = new List<RectTransform>();
            foreach (Transform t in transform)
            {
                var rt = t as RectTransform;
                var le = t.GetComponent<LayoutElement>();
                if (rt != null && t.gameObject.activeInHierarchy && (le == null || !le.enabled || !le.ignoreLayout))
                {
                    list.Add(rt);
                }
            }
            return list;
        }

        internal abstract float GetPreferred(int axis);
        public abstract void SetLayout();

        /// <summary>
        /// The layout is rebuilt on every LateUpdate, unlike Unity, which rebuilds only layouts
        /// marked dirty, during its canvas update.
        /// </summary>
        private void LateUpdate() { LayoutRebuilder.Rebuild(rectTransform); }

        // Where along an axis a block of the given size starts inside the padded area.
        protected float Offset(int axis, float blockSize)
        {
            RectTransform rt = rectTransform;
            float available = (axis == 0 ? rt.rect.width - padding.horizontal : rt.rect.height - padding.vertical) - blockSize;
            int a = (int)childAlignment;
            float f = axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
            return (axis == 0 ? padding.left : padding.top) + available * f;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
        public bool childControlWidth = true;
        public bool childControlHeight = true;
        public bool reverseArrangement;

        protected abstract int MainAxis { get; }

        internal override float GetPreferred(int axis)
        {
            List<RectTransform> children = Children();
            float size = 0f;
            foreach (RectTransform c in children)
            {
                float s = LayoutUtility.GetPreferredSize(c, axis);
                size = axis == MainAxis ? size + s : Mathf.Max(size, s);
            }
            if (axis == MainAxis && children.Count > 1)
            {
                size += spacing * (children.Count - 1);
            }
            return size + (axis == 0 ? padding.horizontal : padding.vertical);
        }

        public override void SetLayout()
        {
            List<RectTransform> children = Children();
            if (reverseArrangement)
            {
                children.Reverse();
            }
            int main = MainAxis, cross = 1 - main;
            bool controlMain = main == 0 ? childControlWidth : childControlHeight;
            bool controlCross = cross == 0 ? childControlWidth : childControlHeight;
            // Only the cross axis reads its force-expand flag, so children never grow along the
            // main axis to fill spare room, unlike Unity, which hands that room to them when
            // expand is set.
            bool expandCross = cross == 0 ? childForceExpandWidth : childForceExpandHeight;
            var sizes = new float[children.Count];
            float total = 0f;
            for (int i = 0; i < children.Count; i++)
            {
                sizes[i] = controlMain ? LayoutUtility.GetPreferredSize(children[i], main) : Size(children[i], main);
                total += sizes[i] + (i > 0 ? spacing : 0f);
            }
            float pos = Offset(main, total);
            float crossAvailable = cross == 0 ? rectTransform.rect.width - padding.horizontal : rectTransform.rect.height - padding.vertical;
            for (int i = 0; i < children.Count; i++)
            {
                RectTransform c = children[i];
                float crossSize = !controlCross ? Size(c, cross) : expandCross ? crossAvailable : LayoutUtility.GetPreferredSize(c, cross);
                Place(c, main, pos, sizes[i]);
                Place(c, cross, Offset(cross, crossSize), crossSize);
                pos += sizes[i] + spacing;
            }
        }

        private static float Size(RectTransform rt, int axis) { return axis == 0 ? rt.rect.width : rt.rect.height; }

        private static void Place(RectTransform rt, int axis, float inset, float size)
        {
            rt.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, inset, size);
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override int MainAxis { get { return 0; } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override int MainAxis { get { return 1; } }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        internal void Fit()
        {
            var rt = transform as RectTransform;
            if (rt == null)
            {
                return;
            }
            // MinSize fits to the preferred size here, exactly like PreferredSize, unlike Unity,
            // which fits to the minimum size.
            if (horizontalFit != FitMode.Unconstrained)
            {
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, OwnSize(rt, 0));
            }
            if (verticalFit != FitMode.Unconstrained)
            {
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, OwnSize(rt, 1));
            }
        }

        private static float OwnSize(RectTransform rt, int axis)
        {
            var g = rt.GetComponent<LayoutGroup>();
            if (g != null && g.enabled)
            {
                return g.GetPreferred(axis);
            }
            var t = rt.GetComponent<Text>();
            if (t != null && t.enabled)
            {
                return axis == 0 ? t.preferredWidth : t.preferredHeight;
            }
            return LayoutUtility.GetPreferredSize(rt, axis);
        }

        private void LateUpdate()
        {
            if (GetComponent<LayoutGroup>() == null)
            {
                Fit();
            }
        }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        private float m_AspectRatio = 1f;
        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; Apply(); } }

        private void Apply()
        {
            var rt = transform as RectTransform;
            if (rt == null || m_AspectRatio <= 0f)
            {
                return;
            }
            // FitInParent and EnvelopeParent change nothing in this stub, unlike Unity, which
            // sizes the object to fit inside or to cover its parent at the ratio.
            switch (aspectMode)
            {
                case AspectMode.WidthControlsHeight:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.width / m_AspectRatio);
                    break;
                case AspectMode.HeightControlsWidth:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.height * m_AspectRatio);
                    break;
            }
        }

        private void LateUpdate() { Apply(); }
    }

    public static class LayoutRebuilder
    {
        internal static void Rebuild(RectTransform rt)
        {
            if (rt == null)
            {
                return;
            }
            var fitter = rt.GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.enabled)
            {
                fitter.Fit();
            }
            var group = rt.GetComponent<LayoutGroup>();
            if (group != null && group.enabled)
            {
                group.SetLayout();
            }
        }
    }

    /// <summary>
    /// This stub does no clipping, unlike Unity, where a Mask hides child graphics outside its own
    /// graphic.
    /// </summary>
    public class Mask : UIBehaviour
    {
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        public ScaleMode uiScaleMode { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }

        protected override void OnEnable() { Handle(); }
        private void Update() { Handle(); }

        protected virtual void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace)
            {
                return;
            }
            float factor = scaleFactor;
            // ConstantPhysicalSize just keeps scaleFactor here, unlike Unity, which derives the
            // factor from the screen's DPI.
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize && referenceResolution.x > 0f && referenceResolution.y > 0f)
            {
                float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
                switch (screenMatchMode)
                {
                    case ScreenMatchMode.Expand:
                        factor = Mathf.Min(w, h);
                        break;
                    case ScreenMatchMode.Shrink:
                        factor = Mathf.Max(w, h);
                        break;
                    default:
                        factor = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), matchWidthOrHeight));
                        break;
                }
            }
            canvas.scaleFactor = factor;
            var rt = transform as RectTransform;
            if (rt != null && factor > 0f)
            {
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width / factor);
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height / factor);
                rt.localScale = new Vector3(factor, factor, factor);
            }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get
            {
                var c = GetComponent<Canvas>();
                return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera;
            }
        }

        /// <summary>
        /// No graphics are ever hit in this stub, unlike Unity, which appends every raycast-target
        /// graphic under the pointer to the list.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }
}
