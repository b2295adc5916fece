/*
 * Slides a video control panel in with "videoIn" on enable and out with "videoOut" from PlayClose
 * or the O key. OnClose is raised only by CloseEvent.
 */
using UnityEngine;

using UnityEngine.UI;
using DordeZo;

public class VideoCtrlComponent : MonoBehaviour {

	public delegate void OnCloseEvent();
	public event OnCloseEvent OnClose;
	
	public Animator anim;

	void Update(){
		if(Input.GetKeyUp(KeyCode.I))
		{
			anim.Play("videoIn");
		}

		if(Input.GetKeyUp(KeyCode.O))
		{
			anim.Play("videoOut");
		}
	}

	void OnEnable(){
		anim.Play("videoIn");
	}

	public void PlayClose(){
		anim.Play("videoOut");
	}

	public void CloseEvent(){
		if (OnClose != null){
			OnClose();
		}
	}
}
