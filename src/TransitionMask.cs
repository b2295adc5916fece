/*
 * Plays the mask's "play" animator state and passes two moments on to subscribers: OnAllBlack
 * raises OnTransition and OnPlayEnd raises OnEnd.
 */
using UnityEngine;

public class TransitionMask : MonoBehaviour {

	public delegate void OnTransitionEventDelegate();
	public event OnTransitionEventDelegate OnTransition;
	public event OnTransitionEventDelegate OnEnd;

	public Animator anim;

	public void OnAllBlack()
	{
		if (OnTransition != null)
		{
			OnTransition();
		}
	}

	public void OnPlayEnd()
	{
		if (OnEnd != null)
		{
			OnEnd();
		}
	}

	public void Play()
	{
		anim.Play("play");
	}

}
