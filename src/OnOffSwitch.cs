/*
 * Two-state switch whose button only starts the "turnon" or "turnoff" animation. IsOn and the
 * OnSwitch event change only through On and Off. Awake snaps the Animator to the static "on" or
 * "off" state that matches the inspector value of IsOn.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOffSwitch : MonoBehaviour {
	public delegate void ClickEventDelegate(bool on);    
	public event ClickEventDelegate OnSwitch;

	public Animator anim;
	public Button btn;
	public bool IsOn;

	void Awake(){
		btn.onClick.AddListener(this.turnSwitch);

		if(IsOn){
			SetOn();
		}
		else{
			SetOff();
		}
	}

	void turnSwitch(){
		if(IsOn){
			playOff();
		}
		else{
			playOn();
		}
	}

	void playOn(){
		anim.Play("turnon");
	}

	void playOff(){
		anim.Play("turnoff");
	}

	public void SetOn(){
		anim.Play("on");
	}
	public void SetOff(){
		anim.Play("off");
	}



	public void On(){
		IsOn = true;
		
		if (OnSwitch != null){
			OnSwitch(true);
		}
	}

	public void Off(){
		IsOn = false;

		if (OnSwitch != null){
			OnSwitch(false);
		}
	}

}
