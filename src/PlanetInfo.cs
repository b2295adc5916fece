/*
 * Shows and hides an info panel through an Animator. Each click on the child button toggles
 * between the "fade_in" and "fade_out" triggers. Close hides the button and fades out a visible
 * panel, remembering that it was open. Open fades it back in only in that case, then shows the
 * button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetInfo : MonoBehaviour
{
    Animator anim;
    Button btnShow;
    bool isShow;
    /// <summary>
    /// Set only when Close hid a visible panel, so Open restores exactly the state before closing.
    /// </summary>
    bool isShowOnClose;
    void Awake()
    {
        anim = GetComponent<Animator>();
        btnShow = GetComponentInChildren<Button>();
        btnShow.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Every enable fades the panel in, whatever its state before.
    /// </summary>
    void OnEnable()
    {
        fadeIn();
    }

    void OnClick()
    {
        if (isShow)
        {
            fadeOut();
        }
        else
        {
            fadeIn();
        }
    }

    void fadeIn()
    {
        anim.SetTrigger("fade_in");
        isShow = true;
    }

    void fadeOut()
    {
        anim.SetTrigger("fade_out");
        isShow = false;
    }

    public void Open()
    {
        if (isShowOnClose)
        {
            fadeIn();
            isShowOnClose = false;
        }

        btnShow.gameObject.SetActive(true);
    }

    public void Close()
    {
        if (isShow)
        {
            fadeOut();
            isShowOnClose = true;
        }

        btnShow.gameObject.SetActive(false);
    }
}
