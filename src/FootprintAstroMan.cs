/*
 * Drives the astronaut fade through one animator integer: 1 for Show and 0 for Hide.
 */
using UnityEngine;

public class FootprintAstroMan : MonoBehaviour
{
    private Animator anim;

	void Awake () {
	    anim = GetComponent<Animator>();
	}

    public void Show()
    {
        anim.SetInteger("AstronMan_fade_control",1);
    }

    public void Hide()
    {
        anim.SetInteger("AstronMan_fade_control", 0);
    }
}
