// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Text, Image, RawImage, VertexHelper and
// UnityEngine.UIVertex, TextGenerator, TextGenerationSettings, UICharInfo, UILineInfo, the text enums
// (Unity engine). Nothing is drawn: graphics keep their values. Text sizes are estimated from the
// string: a narrow character is 0.55 × fontSize wide, a wide (CJK) one 1 × fontSize, a line is
// 1.15 × fontSize × lineSpacing high; lines wrap at the width when horizontalOverflow is Wrap.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255), normal = new Vector3(0f, 0f, -1f), tangent = new Vector4(1f, 0f, 0f, -1f) };
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    /// <summary>Lays text out with the estimate in the file header, in pixels (units × scaleFactor).</summary>
    public sealed class TextGenerator
    {
        private static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<UICharInfo> m_Chars = new List<UICharInfo>();
        private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        private string m_LastText;
        private TextGenerationSettings m_LastSettings;
        private bool m_Valid;

        public TextGenerator() { }

        public IList<UIVertex> verts { get { return m_Verts; } }
        public IList<UICharInfo> characters { get { return m_Chars; } }
        public int fontSizeUsedForBestFit { get; private set; }
        public Rect rectExtents { get; private set; }

        /// <summary>
        /// The context object is ignored and nothing is logged; Unity's version reports the
        /// generator's errors and warnings against that object.
        /// </summary>
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context) { return Populate(str, settings); }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            str = str ?? "";
            if (m_Valid && str == m_LastText && settings.Equals(m_LastSettings))
            {
                return true;
            }
            m_LastText = str;
            m_LastSettings = settings;
            m_Valid = true;
            m_Verts.Clear();
            m_Chars.Clear();
            m_Lines.Clear();
            if (settings.richText)
            {
                str = s_Tags.Replace(str, "");
            }
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float size = (settings.fontSize > 0 ? settings.fontSize : 14) * scale;
            // Best fit is not done: resizeTextForBestFit and the min and max sizes are ignored and
            // the requested size is reported back, whereas Unity picks a size within that range
            // that fits the extents.
            fontSizeUsedForBestFit = settings.fontSize;
            float lineHeight = size * 1.15f * (settings.lineSpacing == 0f ? 1f : settings.lineSpacing);
            float maxWidth = settings.horizontalOverflow == HorizontalWrapMode.Wrap ? settings.generationExtents.x * scale : 0f;
            float x = 0f, y = 0f, widest = 0f;
            int lineStart = 0;
            m_Lines.Add(new UILineInfo { startCharIdx = 0, height = (int)lineHeight, topY = 0f });
            for (int i = 0; i <= str.Length; i++)
            {
                char c = i < str.Length ? str[i] : '\n';
                float w = c == '\n' ? 0f : CharWidth(c) * size;
                // The break comes before whichever character would pass the width, even mid-word,
                // where Unity breaks at word boundaries when it can. Example: fontSize 10 and
                // width 20 give chars 5.5 wide, so "abcd" puts "abc" (16.5) on one line and "d" on
                // the next.
                if (maxWidth > 0f && x > 0f && x + w > maxWidth && c != '\n')
                {
                    widest = Mathf.Max(widest, x);
                    x = 0f;
                    y -= lineHeight;
                    lineStart = i;
                    m_Lines.Add(new UILineInfo { startCharIdx = i, height = (int)lineHeight, topY = y });
                }
                m_Chars.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = w });
                AddQuad(x, y, w, size, settings.color);
                x += w;
                if (c == '\n' && i < str.Length)
                {
                    widest = Mathf.Max(widest, x);
                    x = 0f;
                    y -= lineHeight;
                    m_Lines.Add(new UILineInfo { startCharIdx = i + 1, height = (int)lineHeight, topY = y });
                }
            }
            widest = Mathf.Max(widest, x);
            rectExtents = new Rect(0f, y - lineHeight, widest, -y + lineHeight);
            return true;
        }

        private void AddQuad(float x, float y, float w, float size, Color color)
        {
            var v = UIVertex.simpleVert;
            v.color = color;
            v.position = new Vector3(x, y, 0f); m_Verts.Add(v);
            v.position = new Vector3(x + w, y, 0f); m_Verts.Add(v);
            v.position = new Vector3(x + w, y - size, 0f); m_Verts.Add(v);
            v.position = new Vector3(x, y - size, 0f); m_Verts.Add(v);
        }

        private static float CharWidth(char c)
        {
            if (c < 0x80)
            {
                return c == ' ' ? 0.3f : 0.55f;
            }
            return c >= 0x1100 ? 1f : 0.6f;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            Populate(str, settings);
            return rectExtents.width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            Populate(str, settings);
            return rectExtents.height;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Collects the vertices and triangles that OnPopulateMesh makes.</summary>
    public class VertexHelper : System.IDisposable
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public VertexHelper() { }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void Dispose() { Clear(); }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Verts.Count;
            for (int i = 0; i < 4; i++)
            {
                m_Verts.Add(verts[i]);
            }
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        protected Material m_Material;
        protected Color m_Color = Color.white;
        private bool m_RaycastTarget = true;
        private static Material s_DefaultUI;

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultUI;
            }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; SetMaterialDirty(); } }
        public RectTransform rectTransform { get { return transform as RectTransform ?? GetComponent<RectTransform>(); } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Marking dirty does nothing here; Unity registers the graphic with the canvas update
        /// registry so its layout, mesh or material is rebuilt, so these calls never lead to
        /// OnPopulateMesh in this stub.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// Returns the point unchanged; Unity rounds it to the pixel grid when the canvas is pixel
        /// perfect.
        /// </summary>
        public Vector2 PixelAdjustPoint(Vector2 point) { return point; }

        public Rect GetPixelAdjustedRect()
        {
            RectTransform rt = rectTransform;
            return rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// The screen point and camera are ignored; Unity's version also asks any
        /// ICanvasRaycastFilter components on the object and its parents, such as a Mask, whether
        /// the point hits.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled; }

        /// <summary>
        /// The alpha is written into color at once and duration and ignoreTimeScale are ignored;
        /// Unity fades the CanvasRenderer's alpha over the duration and leaves color as it is.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = color;
            c.a = alpha;
            color = c;
        }
    }

    /// <summary>
    /// No masking is done here: there is no maskable flag and masks do not clip these graphics.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = "";
        protected bool m_DisableFontTextureRebuiltCallback;
        private Font m_Font;
        private TextGenerator m_Generator;
        private TextGenerator m_LayoutGenerator;

        public Text() { }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public Font font { get { return m_Font; } set { m_Font = value; SetAllDirty(); } }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool alignByGeometry { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        public TextGenerator cachedTextGenerator { get { return m_Generator ?? (m_Generator = new TextGenerator()); } }
        public TextGenerator cachedTextGeneratorForLayout { get { return m_LayoutGenerator ?? (m_LayoutGenerator = new TextGenerator()); } }

        public float pixelsPerUnit
        {
            get
            {
                Canvas c = canvas;
                return c != null && c.scaleFactor > 0f ? c.scaleFactor : 1f;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                generationExtents = extents,
                font = font,
                fontSize = fontSize,
                fontStyle = fontStyle,
                color = color,
                lineSpacing = lineSpacing,
                richText = supportRichText,
                scaleFactor = pixelsPerUnit,
                textAnchor = alignment,
                alignByGeometry = alignByGeometry,
                resizeTextForBestFit = resizeTextForBestFit,
                resizeTextMinSize = resizeTextMinSize,
                resizeTextMaxSize = resizeTextMaxSize,
                updateBounds = false,
                verticalOverflow = verticalOverflow,
                horizontalOverflow = horizontalOverflow,
                pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
                generateOutOfBounds = false
            };
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            if (font == null)
            {
                return;
            }
            Vector2 extents = rectTransform != null ? rectTransform.rect.size : Vector2.zero;
            cachedTextGenerator.PopulateWithErrors(text, GetGenerationSettings(extents), gameObject);
            IList<UIVertex> verts = cachedTextGenerator.verts;
            var quad = new UIVertex[4];
            float unitsPerPixel = 1f / pixelsPerUnit;
            for (int i = 0; i < verts.Count - 4; i++)
            {
                quad[i & 3] = verts[i];
                quad[i & 3].position *= unitsPerPixel;
                if ((i & 3) == 3)
                {
                    toFill.AddUIVertexQuad(quad);
                }
            }
        }

        public virtual float preferredWidth
        {
            get { return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)) / pixelsPerUnit; }
        }

        public virtual float preferredHeight
        {
            get
            {
                var settings = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
            }
        }

        public override string ToString() { return name + " (Text: \"" + m_Text + "\")"; }
    }

    /// <summary>
    /// Image keeps Graphic's plain rectangle mesh, so type, fillAmount and preserveAspect do not
    /// shape it as Unity's Image does from the sprite.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        private Sprite m_Sprite;
        private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public Type type { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; SetVerticesDirty(); } }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }
}
