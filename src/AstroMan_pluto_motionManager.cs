/*
 * Controls an astronaut figure. An Animator on this object moves it along its path. A nested
 * Animator on child 0/0/0 animates the body, and child 0/0/1 is a message bubble that is hidden at
 * Start. The speed control sets both Animators. The wave control pauses the path movement, shows
 * the bubble, turns off jumping on the body's AstroMan_800f_walk_AnimateControl and adjusts the
 * jump parameter, and undoes all of this when waving stops. Start has to run before either public
 * method, because they use the fields it fills.
 */
using UnityEngine;


public class AstroMan_pluto_motionManager : MonoBehaviour
{

    Animator AstroMan_pluto_motionLocator;          //动作定位器的动画状态机

    GameObject AstroMan_800f_walk;                  //主人物的子体

    Animator AstroMan_800f_walk_animator;           //主人物子体角色动画状态机对象

    AnimatorStateInfo AstroMan_800f_walk_AnimatorStateInfo;     //主人物子体角色动画状态机信息对象

    GameObject AstroMan_messageBG;                  //对话框对象

    public float AstroMan_pluto_animateSpeed = 1f;      //主人物的循环动画速度变量



    // Use this for initialization
    void Start()
    {
        AstroMan_pluto_motionLocator = GetComponent<Animator>();

        // Depends on a fixed hierarchy: the first child's first child must itself have a first
        // child carrying an Animator, and a second child for the bubble.
        AstroMan_800f_walk = this.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject;
        AstroMan_800f_walk_animator = AstroMan_800f_walk.GetComponent<Animator>();

        AstroMan_800f_walk_AnimatorStateInfo = AstroMan_800f_walk_animator.GetCurrentAnimatorStateInfo(0);


        AstroMan_messageBG = this.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).gameObject;
        AstroMan_messageBG.SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {

    }


    //控制动作播放的过程播放速度
    public void AstroMan_pluto_animateSpeedControl(float animateSpeed)
    {
        // Keeps the speed so that ending the wave can restore the locator to it instead of to 1.
        AstroMan_pluto_animateSpeed = animateSpeed;
        AstroMan_pluto_motionLocator.speed = animateSpeed;
        AstroMan_800f_walk_animator.speed = animateSpeed;
    }



    //主人物挥手打招呼控制方法
    public void AstroMan_800f_handsUP_Control(bool handsUP_do)
    {
        AstroMan_800f_walk_animator.SetBool("AstroMan_800f_handsUP_judge", handsUP_do);
        // The integer parameter is read into a float, but it is only compared against zero.
        float AstroMan_800f_jump_judge = AstroMan_800f_walk_animator.GetInteger("AstroMan_800f_jump_judge");

        if(handsUP_do == true)
        {
            AstroMan_800f_walk.GetComponent<AstroMan_800f_walk_AnimateControl>().AstroMan_pluto_jumpEnable = false;
            // Only the path locator is frozen; the body Animator keeps running, so the figure
            // waves in place.
            AstroMan_pluto_motionLocator.speed = 0;
            AstroMan_messageBG.SetActive(true);

            //跳起打招呼的特殊备注点
            if (AstroMan_800f_jump_judge > 0)
            {
                // A jump in progress (any positive value, for example 2) is set to 1 during the
                // wave.
                AstroMan_800f_walk_animator.SetInteger("AstroMan_800f_jump_judge",1);
            }
        }
        else
        {
            AstroMan_800f_walk.GetComponent<AstroMan_800f_walk_AnimateControl>().AstroMan_pluto_jumpEnable = true;
            // Restores the last speed given to AstroMan_pluto_animateSpeedControl, or the field
            // default of 1.
            AstroMan_pluto_motionLocator.speed = AstroMan_pluto_animateSpeed;
            AstroMan_messageBG.SetActive(false);

            //跳起打招呼的特殊备注点
            if (AstroMan_800f_jump_judge > 0)
            {
                AstroMan_800f_walk_animator.SetInteger("AstroMan_800f_jump_judge", 0);
            }

        }

    }



}
