/*
 * Info panel that plays a remote intro video and lowers the background music while it is enabled.
 * Awake wires the text fields with the dynamic font and prepares the video, and Start fills the
 * texts from TextService ids. Enabling and disabling the panel lowers and restores the
 * SoundManager volume while playing or pausing the video. The stand/down animator state is
 * remembered in lastState so it is reapplied on each enable.
 */
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class FootprintInfoUI : MonoBehaviour
{
    private Animator anim;

    public VideoPlayer video;
    UnityEngine.UI.Text txtTitleLeft;
    UnityEngine.UI.Text txtInfoLeft;
    UnityEngine.UI.Text txtTitleRight;
    UnityEngine.UI.Text txtAllHead;
    UnityEngine.UI.Text txtAllBody;

    private int lastState = 0;
    /// <summary>
    /// The value -1 marks that the original music volume has not been captured yet.
    /// </summary>
    private float backgroundVolume = -1f;

    private void Awake()
    {
        anim = GetComponent<Animator>();

        txtTitleLeft = getTextComponent("TxtTitleLeft");
        txtInfoLeft = getTextComponent("TxtInfoLeft");
        txtTitleRight = getTextComponent("TxtTitleRight");
        txtAllHead = getTextComponent("TxtAllHead");
        txtAllBody = getTextComponent("TxtAllBody");

        var url = DordeZo.Settings.Default.ResourceApi + "/en/video/apollo_11_intro_240p.mp4";
        video.url = url;
        // Prepare begins loading the URL ahead of the first Play in OnEnable.
        video.Prepare();
    }

    private void Start()
    {
        txtTitleLeft.text = TextService.TxtById(151);
        txtInfoLeft.text = TextService.TxtById(152);
        txtTitleRight.text = TextService.TxtById(153);
        txtAllHead.text = TextService.TxtById(154);
        txtAllBody.text = TextService.TxtById(155);
    }

    private void OnEnable()
    {
        turnDownBackgroundSound();

        video.Play();
        anim.SetInteger("UI_Info_group_StateJudeg", lastState);
    }

    private void OnDisable()
    {
        resetBackgroundSound();
        video.Pause();
    }

    private void resetBackgroundSound()
    {
        if(SoundManager.Defaut != null && SoundManager.Defaut.gameObject.activeSelf){
            // If no volume was ever captured, the music is set to 0 instead of being restored.
            var volume = backgroundVolume != -1f ? backgroundVolume : 0f;
            SoundManager.Defaut.SetVolume(volume);
        }
    }

    private void turnDownBackgroundSound()
    {
        if (SoundManager.Defaut != null && SoundManager.Defaut.gameObject.activeSelf)
        {
            // The volume is captured only once, so a later enable does not store the already
            // reduced level. For example, 0.8 becomes 0.08 while the panel is shown and returns to
            // 0.8 on disable.
            if (backgroundVolume == -1f)
            {
                backgroundVolume = SoundManager.Defaut.GetVolume();
            }
            SoundManager.Defaut.SetVolume(backgroundVolume * 0.1f);
        }
    }

    UnityEngine.UI.Text getTextComponent(string name)
    {
        // Finds the named Text through FindNest and assigns it the shared dynamic font.
        var text = transform.FindNest(name).GetComponent<UnityEngine.UI.Text>();
        text.font = DordeZo.Services.FontService.GetDynamicFont();
        return text;
    }

    public void PlayStand()
    {
        anim.SetInteger("UI_Info_group_StateJudeg", 1);
        lastState = 1;
    }

    public void PlayDown()
    {
        anim.SetInteger("UI_Info_group_StateJudeg", 0);
        lastState = 0;
    }

    public bool IsStand()
    {
        return anim.GetInteger("UI_Info_group_StateJudeg") == 1;
    }
}
