/*
 * Runs a landing sequence on an animated object. Start finds the astronauts, the prop and three
 * objects under the prop by fixed child index, then hides them all. Public Start/Stop methods
 * later show or hide these groups. Update polls the keys 1, 2, 4, 8 and 0 and gives all four
 * animators that playback speed. The animator state info is refreshed every frame, but nothing in
 * this class reads it.
 */
using UnityEngine;

public class loadmoon_spaceship_manager : MonoBehaviour
{
    GameObject AstroMan_a;
    GameObject AstroMan_b;
    GameObject loadmoon_prop;
    
    GameObject loadmoon_dv;
    GameObject loadmoon_dvControl;
    GameObject loadmoon_flag;

    AnimatorStateInfo loadmoon_spaceship_mainAnimatorStateInfo;

    // Start is called before the first frame update
    void Start()
    {
        // GetChild throws if the hierarchy has fewer than five children, because indices 2 to 4
        // must exist.
        AstroMan_a = transform.GetChild(2).gameObject;
        AstroMan_a.SetActive(false);

        AstroMan_b = transform.GetChild(3).gameObject;
        AstroMan_b.SetActive(false);     

        loadmoon_prop = transform.GetChild(4).gameObject;
        loadmoon_prop.SetActive(false);

        // These three are children 0 to 2 of the prop's first child. Each has been deactivated
        // itself, so showing the prop alone does not reveal them.
        loadmoon_dv = transform.GetChild(4).transform.GetChild(0).transform.GetChild(0).gameObject;
        loadmoon_dv.SetActive(false);  

        loadmoon_dvControl = transform.GetChild(4).transform.GetChild(0).transform.GetChild(1).gameObject;
        loadmoon_dvControl.SetActive(false);     

        loadmoon_flag = transform.GetChild(4).transform.GetChild(0).transform.GetChild(2).gameObject;
        loadmoon_flag.SetActive(false);      

        loadmoon_spaceship_mainAnimatorStateInfo = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
    }

    // Update is called once per frame
    void Update()
    {
        loadmoon_spaceship_mainAnimatorStateInfo = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);        

        // Each key press passes its own digit as the speed, so 4 plays at four times normal speed.
        if (Input.GetKeyDown("1"))
        {
            loadmoon_animPlaySpeedSet(1);
        }

        if (Input.GetKeyDown("2"))
        {
            loadmoon_animPlaySpeedSet(2);
        }

        if (Input.GetKeyDown("4"))
        {
            loadmoon_animPlaySpeedSet(4);
        }     
        
        if (Input.GetKeyDown("8"))
        {
            loadmoon_animPlaySpeedSet(8);
        }

        if (Input.GetKeyDown("0"))
        {
            // Speed 0 freezes all four animators. Pressing 1 restores normal playback.
            loadmoon_animPlaySpeedSet(0);
        }
    }

    public void AstroMan_a_anim_Start()
    {
        AstroMan_a.SetActive(true);
    }

    public void AstroMan_a_anim_Stop()
    {
        AstroMan_a.SetActive(false);
    }

    public void AstroMan_b_anim_Start()
    {
        AstroMan_b.SetActive(true);
    }

    public void AstroMan_b_anim_Stop()
    {
        AstroMan_b.SetActive(false);
    }

    public void loadmoon_dv_anim_Start()
    {
        loadmoon_dv.SetActive(true);
        loadmoon_dvControl.SetActive(true);
    }

    public void loadmoon_dv_anim_Stop()
    {
        loadmoon_dv.SetActive(false);
        loadmoon_dvControl.SetActive(false);
    }  

    public void loadmoon_flag_anim_Start()
    {
        // The prop is an ancestor of the flag, so it must be active for the flag to be visible.
        loadmoon_prop.SetActive(true);   
        loadmoon_flag.SetActive(true);
    }

    public void loadmoon_flag_anim_Stop()
    {
        loadmoon_flag.SetActive(false);  
        loadmoon_prop.SetActive(false);   
    }  

    /// <summary>
    /// The int converts to the float Animator.speed. The dv, dvControl and flag objects keep their
    /// own animator speeds.
    /// </summary>
    public void loadmoon_animPlaySpeedSet(int playspeed)
    {
        gameObject.GetComponent<Animator>().speed = playspeed;

        AstroMan_a.GetComponent<Animator>().speed = playspeed;
        AstroMan_b.GetComponent<Animator>().speed = playspeed;

        loadmoon_prop.GetComponent<Animator>().speed = playspeed;
    }      
}
