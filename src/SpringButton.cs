/*
 * Relays pointer events bound to TouchOn and TouchOff as OnTouchStateChange(true) or (false). The
 * event data itself is not read.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DordeZo;

public class SpringButton : MonoBehaviour {

	public  delegate void TouchStateDelegate(bool on);
	public event TouchStateDelegate OnTouchStateChange;

	public void TouchOn(BaseEventData eventData){
		if (OnTouchStateChange != null){
			OnTouchStateChange(true);
		}
	}

	public void TouchOff(BaseEventData eventData){
		if (OnTouchStateChange != null){
			OnTouchStateChange(false);
		}
	}
}
