/*
 * Makes a walking character jump at random. While jumping is enabled, Update counts frames and, on
 * every 31st, rolls Random.value. A roll above 0.7 starts a jump: the animator integer is set to
 * 1, the motion locator's animator runs at half speed, and jumping is disabled. JumpFinish puts
 * that speed back to the motion manager's value and enables jumping again.
 */
using UnityEngine;

public class AstroMan_800f_walk_AnimateControl : MonoBehaviour
{
    private Animator AstroMan_800f_walk_animator;

    public GameObject AstroMan_pluto_motionLocator;
    public bool AstroMan_pluto_jumpEnable = true;

    /// <summary>
    /// Frames counted since the last roll. It is reset to 0 after every roll, whether or not a jump
    /// starts.
    /// </summary>
    int AstroMan_800f_jumpJudge_timeCount;

    // Start is called before the first frame update
    void Start()
    {
        AstroMan_800f_walk_animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (AstroMan_pluto_jumpEnable)
        {
            AstroMan_800f_jumpJudge_timeCount ++;

            // The count passes 30 on the 31st enabled frame, so the timing depends on frame rate.
            if (AstroMan_800f_jumpJudge_timeCount > 30)
            {
                AstroMan_800f_jumpJudge();
            }
        }
    }

    public void AstroMan_800f_WalkToJump()
	{
        if (AstroMan_pluto_jumpEnable)
        {
            AstroMan_800f_walk_animator.SetInteger("AstroMan_800f_jump_judge", 1);    

            AstroMan_pluto_motionLocator.GetComponent<Animator>().speed = 0.5f;  

            AstroMan_pluto_jumpEnable = false;
        }
    }
    
    public void AstroMan_800f_JumpToWalk()
	{
        AstroMan_800f_walk_animator.SetInteger("AstroMan_800f_jump_judge", 0);
    }

    public void AstroMan_800f_JumpFinish()
	{
        AstroMan_pluto_motionLocator.GetComponent<Animator>().speed = AstroMan_pluto_motionLocator.GetComponent<AstroMan_pluto_motionManager>().AstroMan_pluto_animateSpeed;  

        AstroMan_pluto_jumpEnable = true;
    }

    private void AstroMan_800f_jumpJudge()
    {
        float randomValue = Random.value;
        
        // Only values above 0.7 start a jump, about a 30% chance per roll.
        if (randomValue > 0.7f)
        {
            AstroMan_800f_WalkToJump();
        }

        AstroMan_800f_jumpJudge_timeCount = 0;
    }
}
