/*
 * Holds four icon images and shows at most one at a time. Awake hides all four. Each show method
 * hides all of them first, then activates the chosen one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialogIcon : MonoBehaviour
{
    public Image imgOk;
    public Image imgFail;
    public Image imgQuestion;
    public Image imgWarning;

    void Awake()
    {
        hideAll();
    }

    void hideAll()
    {
        imgOk.gameObject.SetActive(false);
        imgFail.gameObject.SetActive(false);
        imgQuestion.gameObject.SetActive(false);
        imgWarning.gameObject.SetActive(false);
    }

    public void ShowOk()
    {
        hideAll();
        imgOk.gameObject.SetActive(true);
    }

    public void ShowFail()
    {
        hideAll();
        imgFail.gameObject.SetActive(true);
    }

    public void ShowQuestion()
    {
        hideAll();
        imgQuestion.gameObject.SetActive(true);
    }

    /// <summary>
    /// Accepts any image, not only the four fields; a null image throws after all are hidden.
    /// </summary>
    public void Show(Image icon)
    {
        hideAll();
        icon.gameObject.SetActive(true);
    }
}
