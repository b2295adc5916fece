/*
 * Drives the Animator on animMng's object: Play, Pause and Fast set its speed, and Progress
 * reports the fraction of the current loop. When normalized time goes more than playCount whole
 * loops past, Finish becomes true. The next Play then counts that loop and clears Finish.
 */
using UnityEngine;

public class AnimationPlayer : MonoBehaviour
{

    public loadmoon_spaceship_manager animMng;

    private int playCount;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool Finish { get; private set; }

    public float Progress
    {
        get
        {
            var norm = animMng.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
            if (norm <= 1f) return norm;
            // Example: with norm 2.3 and playCount 1, loop is 2 > 1, so Finish becomes true and
            // 0.3 is returned.
            var loop = Mathf.Floor(norm);
            if (loop > playCount) Finish = true;
            return norm - loop;
        }
    }

    public void Play()
    {
        if (Finish)
        {
            ++playCount;
            Finish = false;
        }
        animMng.loadmoon_animPlaySpeedSet(1);
    }

    public void Pause()
    {
        animMng.loadmoon_animPlaySpeedSet(0);
    }

    public void Fast(int f)
    {
        animMng.loadmoon_animPlaySpeedSet(f);
    }

}
