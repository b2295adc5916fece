/*
 * While enabled, registers its play and stop methods with ScanViewController.Default. It drives a
 * child Animator's "play" and "stop" triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpButton : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        ScanViewController.Default.RegistShineHelp(PlayTips, StopTips);
    }

    void OnDisable()
    {
        ScanViewController.Default.UnregistShineHelp();
    }

    void playTips()
    {
        anim.SetTrigger("play");
    }

    /// <summary>
    /// Cancels any earlier schedule so calls never stack. For example, waitfor 2 fires after 2
    /// seconds, then every 3.8.
    /// </summary>
    public void PlayTips(float waitfor)
    {
        CancelInvoke("playTips");
        InvokeRepeating("playTips", waitfor, waitfor + 1.8f);
    }

    public void StopTips()
    {
        CancelInvoke("playTips");
        anim.SetTrigger("stop");
    }
}
