using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that fade an AudioSource's volume over a time in seconds, one step per frame.
/// </summary>
public static class AudioFade
{
    /// <summary>
    /// Starts the source from silence and raises the volume to volume over time.
    /// </summary>
    public static IEnumerator FadeIn(AudioSource source, float time, float volume)
    {
        source.volume = 0f;
        source.Play();
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(0f, volume, t / time);
            yield return null;
        }
        source.volume = volume;
    }

    /// <summary>
    /// Lowers the volume to silence over time, stops the source and gives it back its volume for
    /// the next play.
    /// </summary>
    public static IEnumerator FadeOut(AudioSource source, float time)
    {
        float startVolume = source.volume;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(startVolume, 0f, t / time);
            yield return null;
        }
        source.volume = 0f;
        source.Stop();
        source.volume = startVolume;
    }
}
