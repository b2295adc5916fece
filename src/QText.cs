/*
 * A UI Text that can take its string from a localized text table by numeric id and its font from a
 * shared font service. Setting i18nText, or enabling the component, parses the id and replaces the
 * text with the lookup result, and each language change while enabled does the same again. With
 * autoFont on, the font is chosen by style name, or by fontStyle when no name is set, and geometry
 * alignment is switched on. Mesh building and preferred sizes are redefined here so they use this
 * class's generation settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DordeZo.Services;

[AddComponentMenu("UI/QText", 10)]
public class QText : Text
{

    [SerializeField]
    private string m_AutoFontStyle;

    /// <summary>
    /// The font is reapplied only when the style name actually changes; assigning the same value
    /// does nothing.
    /// </summary>
    public string autoFontStyle
    {
        get { return m_AutoFontStyle; }
        set
        {
            if (m_AutoFontStyle == value)
            {
                return;
            }
            m_AutoFontStyle = value;
            ApplyAutoFont(m_AutoFont, m_AutoFontStyle);
        }
    }
    [SerializeField]
    private string m_I18nText;
    [SerializeField]
    private bool m_AutoFont = true;

    private readonly UIVertex[] m_TempVerts = new UIVertex[4];

    public bool autoFont
    {
        get { return m_AutoFont; }
        set
        {
            if (m_AutoFont == value)
            {
                return;
            }
            m_AutoFont = value;
            ApplyAutoFont(m_AutoFont, m_AutoFontStyle);
        }
    }

    public string i18nText
    {
        get { return m_I18nText; }
        set
        {
            if (m_I18nText == value)
            {
                return;
            }
            m_I18nText = value;
            ApplyI18nText(m_I18nText);
        }
    }

    /// <summary>
    /// This hides the base method rather than overriding it, so base code keeps calling its own
    /// version, which is why mesh building and preferred sizes are redefined below. With autoFont
    /// on, the generator always gets Normal style, and fontStyle only affects which font
    /// ApplyAutoFont fetches.
    /// </summary>
    public new TextGenerationSettings GetGenerationSettings(Vector2 extents)
    {
        TextGenerationSettings retSet = base.GetGenerationSettings(extents);
        if (m_AutoFont)
        {
            retSet.fontStyle = FontStyle.Normal;
        }
        else
        {
            retSet.fontStyle = fontStyle;
        }
        return retSet;
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        if (font == null)
        {
            return;
        }

        // We don't care if we the font Texture changes while we are doing our Update.
        // The end result of cachedTextGenerator will be valid for this instance.
        // Otherwise we can get issues like Case 619238.
        m_DisableFontTextureRebuiltCallback = true;

        Vector2 extents = rectTransform.rect.size;

        var settings = GetGenerationSettings(extents);
        cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);

        // Apply the offset to the vertices
        IList<UIVertex> verts = cachedTextGenerator.verts;
        // Generator vertices are in pixels, and this factor converts them; with pixelsPerUnit 2, a
        // vertex at (3, 5) becomes (1.5, 2.5).
        float unitsPerPixel = 1 / pixelsPerUnit;
        //Last 4 verts are always a new line... (\n)
        int vertCount = verts.Count - 4;

        // The first vertex is snapped to the pixel grid and the same shift is applied to every
        // vertex, so the whole text moves as one block.
        Vector2 roundingOffset = new Vector2(verts[0].position.x, verts[0].position.y) * unitsPerPixel;
        roundingOffset = PixelAdjustPoint(roundingOffset) - roundingOffset;
        toFill.Clear();
        if (roundingOffset != Vector2.zero)
        {
            for (int i = 0; i < vertCount; ++i)
            {
                // i & 3 cycles through 0 to 3 to fill the four-slot buffer, and each time the
                // fourth slot is filled one glyph quad is added.
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
                m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        else
        {
            for (int i = 0; i < vertCount; ++i)
            {
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        m_DisableFontTextureRebuiltCallback = false;
    }



    public override float preferredWidth
    {
        get
        {
            var settings = GetGenerationSettings(Vector2.zero);
            return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, settings) / pixelsPerUnit;
        }
    }

    public override float preferredHeight
    {
        get
        {
            // Height is measured at the current pixel-adjusted width, so wrapping follows the
            // rect's width.
            var settings = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0.0f));
            return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Font and text are applied again on every enable. The language handler is added here and
        // removed in OnDisable and OnDestroy, so it is subscribed only while the component is
        // enabled.
        ApplyAutoFont(m_AutoFont, m_AutoFontStyle);
        ApplyI18nText(m_I18nText);
        TextService.onLanguageChanged += OnChangeLanguage;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        TextService.onLanguageChanged -= OnChangeLanguage;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TextService.onLanguageChanged -= OnChangeLanguage;
    }

    private void ApplyAutoFont(bool newAutoFont, string newAutoFontStyle)
    {
        // With autoFont off, the current font is left unchanged; turning autoFont off does not
        // bring back an earlier font.
        if (!newAutoFont)
        {
            return;
        }
        if (string.IsNullOrEmpty(newAutoFontStyle))
        {
            font = FontService.Default.GetFont(null, fontStyle);
        }
        else
        {
            font = FontService.Default.GetFont(null, newAutoFontStyle);
        }
        alignByGeometry = true;
    }

    private void OnChangeLanguage(object sender, System.EventArgs e)
    {
        ApplyI18nText(m_I18nText);
    }

    private void ApplyI18nText(string newI18nText)
    {
        if (string.IsNullOrEmpty(newI18nText))
        {
            return;
        }
        try
        {
            // The id must parse as an int. A non-numeric id or a lookup that throws is swallowed
            // by the empty catch, and a null or empty result keeps the current text.
            string content = TextService.TxtById(int.Parse(newI18nText));
            if (!string.IsNullOrEmpty(content))
            {
                text = content;
            }
        }
        catch (System.Exception)
        {
        }
    }
}
