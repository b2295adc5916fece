/*
 * Holds a video URL and, in Awake, finds the play and sound toggles and the slider by nested name.
 * It also keeps the background music volume so that volume can be dropped to a tenth and restored
 * later. The saved volume uses -1 for not yet recorded, and Awake stores 0 instead when no active
 * SoundManager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayerOld : MonoBehaviour
{
    private string videoUrl;
    private Slider slider;
    private ToggleButtonBase btnPlay ,btnSound;

    /// <summary>
    /// A value of -1 means no volume has been recorded yet.
    /// </summary>
    private float backgroundVolume = -1;

    public string VideoUrl
    {
        get
        {
            return videoUrl;
        }

        set
        {
            videoUrl = value;
        }
    }

    void Awake()
    {
        var btnPlayTransform = TransformHelpers.FindNest(transform, "BtnPlay");
        if (btnPlayTransform != null)
        {
            btnPlay = btnPlayTransform.GetComponent<ToggleButtonBase>();
        }


        var btnSoundTransform = TransformHelpers.FindNest(transform, "BtnSound");
        if (btnSoundTransform != null)
        {
            btnSound = btnSoundTransform.GetComponent<ToggleButtonBase>();
        }

        var slider = TransformHelpers.FindNest(transform, "Slider");

        if (slider != null)
        {
            this.slider = slider.GetComponent<Slider>();
        }


        if (SoundManager.Defaut != null && SoundManager.Defaut.gameObject.activeSelf)
          {
             
            backgroundVolume = SoundManager.Defaut.GetVolume();
          }
        else
        {
            backgroundVolume = 0;
        }
    }

   

    void resetBackgroundSound()
    {
        if (SoundManager.Defaut != null && SoundManager.Defaut.gameObject.activeSelf)
        {
            // Restores the saved volume, or 0 if none was ever recorded.
            var volume = backgroundVolume != -1 ? backgroundVolume : 0;
            SoundManager.Defaut.SetVolume(volume);

        }

    }

    void turnDownBackgroundSound()
    {
        if (SoundManager.Defaut != null && SoundManager.Defaut.gameObject.activeSelf)
        {
            // The volume is recorded lazily only if Awake left it unset.
            if (backgroundVolume == -1)
            {
                backgroundVolume = SoundManager.Defaut.GetVolume();
            }
            // For example, a saved volume of 0.8 is turned down to 0.08.
            var volume = backgroundVolume * 0.1f;
            SoundManager.Defaut.SetVolume(volume);
        }
    }
}
