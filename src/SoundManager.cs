/*
 * Plays and fades the background music, registering the instance as Defaut. The music options
 * callback set in Awake, and the check in Start, activate or deactivate the audio source object to
 * match the setting.
 */
using UnityEngine;
using DordeZo;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Defaut
	{
		get;
		private set;
	}

	public AudioSource MainAudioSource;
	public AudioClip MainBackgroundMusic;
	public float MainAudioFadeIn = 2.0f;
	public float MainAudioFadeOut = 0.5f;
	public float MainAudioVolume = 0.6f;

	void Awake()
	{
		Defaut = this;
		OptionsService.Default.OnMusicSetChange = (on) =>
		{
			MainAudioSource.gameObject.SetActive(on);
		};
	}

	// Use this for initialization
	void Start()
	{
		StartBackground();

		if (!OptionsService.Default.MusicOpt)
		{
			MainAudioSource.gameObject.SetActive(false);
		}
	}

	public void StartBackground()
	{
		MainAudioSource.clip = MainBackgroundMusic;
		// Fades in toward MainAudioVolume over MainAudioFadeIn.
		StartCoroutine(AudioFade.FadeIn(MainAudioSource, MainAudioFadeIn, MainAudioVolume));
	}

	public void StopBackground()
	{
		StartCoroutine(AudioFade.FadeOut(MainAudioSource, MainAudioFadeOut));
	}

	public void SetVolume(float v)
	{
		// Sets the volume directly with no fade.
		MainAudioSource.volume = v;
	}

	public float GetVolume()
	{
		return MainAudioSource.volume;
	}
}
