/*
 * Shows a loading caption in the panel's child Text, then an image in its RawImage. SetTexture
 * resizes the panel to the texture's aspect ratio and hides the caption.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARUIImagePanel : MonoBehaviour
{
	public void ShowLoading()
    {
        Text loadingText = GetComponentInChildren<Text>();
        // The caption comes from TextService by id and is null if the language table isn't loaded
        // yet.
        loadingText.text = TextService.TxtById(84);
        loadingText.gameObject.SetActive(true);
    }

    public void HideLoading()
    {
        Text loadingText = GetComponentInChildren<Text>();
        loadingText.gameObject.SetActive(false);
    }

    public void SetTexture(Texture2D tex)
    {
        RawImage img = GetComponent<RawImage>();
        RectTransform rect = GetComponent<RectTransform>();

        float rectWidth = rect.rect.width;
        float rectHeight = rect.rect.height;
        float rectAspect = rectWidth / rectHeight;

        float width = tex.width;
        float height = tex.height;
        float aspect = width / height;

        // Example: a 400x300 panel (aspect 1.33) and an 800x400 texture (aspect 2) give width 400
        // and height 200, so only the panel height shrinks. Equal aspects leave both sizes
        // unchanged.
        if(aspect > rectAspect)
        {
            width = rectWidth;
            height = width / aspect;
            rectHeight = height;
        }else if(rectAspect > aspect)
        {
            height = rectHeight;
            width = height * aspect;
            rectWidth = width;
        }
        img.texture = tex;

        // sizeDelta is set to the gap between the fitted size and the current rect size, not to
        // the fitted size itself.
        rect.sizeDelta = new Vector2(rectWidth - rect.rect.width, rectHeight - rect.rect.height);
        HideLoading();
    }
}
