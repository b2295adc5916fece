using UnityEngine;

using UnityEngine.UI;
using DordeZo;

public class TextGroup : MonoBehaviour {

	public delegate void OnCloseEvent();
	public event OnCloseEvent OnClose;

	public Animator anim;
	public TextBox box;
	
	void Update(){
		if(Input.GetKeyUp(KeyCode.I))
		{
			anim.Play("textGroupIn");
		}

		if(Input.GetKeyUp(KeyCode.O))
		{
			PlayClose();
		}
	}

	void OnEnable(){
		anim.Play("textGroupIn");
	}

	public void PlayClose(){
		// The box must be closed before the out animation plays.
		box.CallClose(); //需要把box关起来
		anim.Play("textGroupOut");
	}

	/// <summary>
	/// Presumably called from the end of the out animation; it raises OnClose.
	/// </summary>
	public void CloseEvent(){
		if (OnClose != null){
			OnClose();
		}
	}
}
