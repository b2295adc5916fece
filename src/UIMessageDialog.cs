/*
 * Wraps a MessageDialog component as a pop-up page. Refresh shows the page data as MessageData,
 * Hide plays the dialog's close animation, and the close-done event performs the real hide and
 * clears the static IsShowing flag.
 */
using UnityEngine;

public class UIMessageDialog : TTUIPage {
	private MessageDialog dialog;

    public static bool IsShowing;

	public UIMessageDialog() : 
		base(UIType.PopUp, UIMode.DoNothing, UICollider.Normal){
		uiPath = "ui2/UIMessageDialog";
	}
	public override void Awake (GameObject go)
	{
		dialog = go.GetComponent<MessageDialog> ();
		dialog.OnCloseDoneEvent += delegate() {
			base.Hide();

            IsShowing = false;
		};
	}
	public override void Refresh (){
		if( data==null ){ return ; }
		MessageDialog.MessageData md = data as MessageDialog.MessageData;
		dialog.Show (md);
	}
	public override void Active (){
		base.Active ();

        IsShowing = true;
	}
	public override void Hide (){
		dialog.PlayClose ();
	}

}
