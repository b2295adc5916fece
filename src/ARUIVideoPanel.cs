/*
 * Plays a video from a URL in a child VideoPlayer and lowers the SoundManager background volume
 * while it plays. The first lowering saves the original volume in backgroundVolume, where -1 means
 * not saved yet. Pause writes the saved volume back, while Resume and prepare completion drop it
 * to a tenth. Progress and OnSeek convert between a 0–1 fraction and frame numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class ARUIVideoPanel : MonoBehaviour
{
    public VideoPlayer player { get; private set; }

    float backgroundVolume = -1f;

    private void Awake()
    {
        player = GetComponentInChildren<VideoPlayer>();
    }

    public void SetVideoUrl(string url)
    {
        player.url = url;
        player.prepareCompleted += Player_prepareCompleted;
        // Playback starts only after preparation finishes, in Player_prepareCompleted.
        player.Prepare();
    }

    private void Player_prepareCompleted(VideoPlayer source)
    {
        turnDownBackgroundSound();
        source.Play();
    }

    public void Pause()
    {
        player.Pause();
        resetBackgroundSound();
    }

    public void Resume()
    {
        turnDownBackgroundSound();
        player.Play();
    }

    void resetBackgroundSound()
    {
        if (SoundManager.Defaut != null && SoundManager.Defaut.gameObject.activeSelf)
        {
            // If no volume was ever saved, the reset sets the volume to 0.
            var v = backgroundVolume != -1 ? backgroundVolume : 0f;
            SoundManager.Defaut.SetVolume(v);
        }
    }

    void turnDownBackgroundSound()
    {
        if (SoundManager.Defaut != null && SoundManager.Defaut.gameObject.activeSelf)
        {
            if (backgroundVolume == -1)
            {
                backgroundVolume = SoundManager.Defaut.GetVolume();
            }
            // Example: a saved volume of 0.8 gives 0.08.
            var v = 0.1f * backgroundVolume;
            SoundManager.Defaut.SetVolume(v);
        }
    }

    public float Progress()
    {
        ulong c = player.frameCount;
        long f = player.frame;
        // Example: frame 150 of 600 returns 0.25. A zero frame count returns 0 instead of dividing
        // by zero.
        return c != 0 ? f / (float)c : 0f;
    }

    public void OnSeek(float v)
    {
        if (v == Progress())
        {
            return;
        }
        // Example: 0.5 with 600 frames seeks to frame 300.
        player.frame = (long)(v * player.frameCount);
    }
}
