/*
 * Loading overlay that resets to 0% and plays its "show" animation on enable. SetProgress updates
 * the fill and text. PlayHide resets, then plays "hide". Close deactivates the object, which also
 * fires OnDisable. IsShowing tracks enable state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetLoading : MonoBehaviour
{
    public GameObject progress;
    private Animator anim;
    
    private Text txtProgress;
    private Image progressMask;
    public bool IsShowing { get; private set; }

    private void Awake()
    {
        anim = GetComponent<Animator>();
        txtProgress = GetComponentInChildren<Text>();
        progressMask = transform.FindNest("ImgProgressMask").GetComponent<Image>();
        IsShowing = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void reset()
    {
        txtProgress.text = "0%";
        progressMask.fillAmount = 0;
    }

    private void OnEnable()
    {
        reset();
        anim.Play("show");
        IsShowing = true;
    }

    private void OnDisable()
    {
        IsShowing = false;
    }

    /// <summary>
    /// Resetting first keeps the bar from showing a stale value during the hide animation.
    /// </summary>
    public void PlayHide()
    {
        reset();
        anim.Play("hide");
    }

    public void OnFinish()
    {
        Close();
    }

    public void Close()
    {
        IsShowing = false;
        gameObject.SetActive(false);
    }

    public void SetProgress(float p)
    {
        // Rounded to the nearest percent, so 0.537 shows 54%.
        txtProgress.text = string.Format("{0}%", Mathf.RoundToInt(p * 100));
        progressMask.fillAmount = p;
    }
}
