/*
 * Shows a pop-up progress page driven by an Animator. Active plays the "show" state. Hide plays
 * "hide", then a coroutine waits until the Progress object's Image alpha is 0.1 or below before
 * the base hide removes the page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class UIProgress : TTUIPage {
	Progress progress;
	Animator anim;

    public UIProgress() : base(
		UIType.PopUp, 
		UIMode.DoNothing,
		UICollider.Normal
		){
		uiPath = "ui2/UIProgress";
	}

	public override void Awake (GameObject go)
	{
		progress = go.GetComponent<Progress> ();
		anim = go.GetComponent<Animator> ();
	}
	public override void Refresh (){
	}

	public override void Active (){
		base.Active ();

		anim.Play ("show");
	}

	public override void Hide ()
	{
		// play hide animation...
		StartCoroutine (do_hide());
	}

	IEnumerator do_hide(){

		anim.Play ("hide");

		yield return new WaitUntil(()=>{
			var img = progress.GetComponent<Image>();
			return img.color.a <= 0.1f;
		});

		base.Hide ();
	}
}
