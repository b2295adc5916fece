/*
 * Starts a child Animator at normal speed and lets callers pause or resume it by changing its
 * speed.
 */
using UnityEngine;

public class MarkerAnim : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        Play();
    }

    public void Play()
    {
        anim.speed = 1;
    }

    public void Stop()
    {
        anim.speed = 0;
    }
}
