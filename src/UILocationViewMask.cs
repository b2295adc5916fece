/*
 * Drives a fixed page that shows a title and a text box, with optional video and animation
 * controls. Awake wires the child components once. The host sets the video panel and the animation
 * player, Refresh fills the texts and shows the video control, and the per-frame update callback
 * keeps both progress sliders in step with playback. Hiding runs through the text group's close
 * animation, whose close event switches off both controls and then performs the base hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class UILocationViewMask : TTUIPage {
	private LocationViewMask ui;
	private TextGroup textGroup;
	private VideoCtrlComponent videoCtrl;
	private TextBox txtBox;
	private Button btnClose;

	private Slider videoProgressBar;
	private bool settingVideoProgress = false;
	private ToggleButtonImage toggleVideoPlay;
	public string strTitle;
	public string strContent;

	private ARUIVideoPanel video;

    private AnimationCtrlComponent animationCtrl;
    private Slider animationProgressBar;
	private AnimationPlayer animationPlayer;

	public Action OnClose;

	/// <summary>
	/// Set when a video panel is assigned and after Awake. It is cleared only once refreshVideo has
	/// shown the control for a non-null video, so while no video is set it stays true and a later
	/// refresh tries again.
	/// </summary>
	private bool videoDirty = false;

	public UILocationViewMask() : 
		base(UIType.Fixed, UIMode.HideOther, UICollider.Normal, UIFillMode.TopAndBottom){
		uiPath = "ui2/UILocationViewMask";
	}
	public override void Awake (GameObject go)
	{
		ui = go.GetComponent<LocationViewMask>();
		ui.OnUpdate = update;
		textGroup = TransformHelpers.FindNest(go.transform, "TextGroup").GetComponent<TextGroup>(); 
		videoCtrl = TransformHelpers.FindNest (go.transform, "VideoCtrl").GetComponent<VideoCtrlComponent> ();
        animationCtrl = TransformHelpers.FindNest(go.transform, "AnimationCtrl").GetComponent<AnimationCtrlComponent>();
		// Text group close is the end of the hide sequence that Hide starts: both controls are
		// switched off before the page is really hidden.
		textGroup.OnClose+= delegate() {
			videoCtrl.gameObject.SetActive(false);
			animationCtrl.gameObject.SetActive(false);
			base.Hide ();
		};
		videoCtrl.OnClose += delegate() {
			videoCtrl.gameObject.SetActive(false);
		};
		videoCtrl.gameObject.SetActive(false);
        animationCtrl.OnClose += delegate() {
			animationCtrl.gameObject.SetActive(false);
		};
		animationCtrl.gameObject.SetActive(false);

        txtBox = TransformHelpers .FindNest (go.transform, "TextBox").GetComponent<TextBox> ();
		btnClose = TransformHelpers.FindNest (go.transform, "BtnClose").GetComponent<Button> ();
		// Clicks are ignored while the viewer's motion-create mode is on. Otherwise only the
		// controls that are currently active and enabled play their close, and OnClose is raised
		// if it has a subscriber.
		btnClose.onClick.AddListener (LocationManager.SafeActionWrap (delegate() {
            if(LocationManager.Default.viewer.IsMotionCreateOn())
            {
                return;
            }
			if( videoCtrl.isActiveAndEnabled ){
        		videoCtrl.PlayClose();
			}
			if( animationCtrl.isActiveAndEnabled ){
				animationCtrl.PlayClose();
			}
			if(OnClose!=null){
				OnClose();
			}
		}));

		videoProgressBar =   TransformHelpers.FindNest (videoCtrl.transform, "SliderProgress").GetComponent<Slider>();
		toggleVideoPlay = TransformHelpers.FindNest (videoCtrl.transform, "TogglePlay").GetComponent<ToggleButtonImage>();
		// Dragging the slider seeks the video; update writes progress back into the same
		// slider, and those writes are skipped here.
		videoProgressBar.onValueChanged.AddListener(delegate(float p){
			if( settingVideoProgress ){ return; }
			video.OnSeek (p);
		});
		toggleVideoPlay.OnClick=delegate(bool on) {
			if( on ){
				video.Resume();
			}else{
				video.Pause();
			}
		};
		// Marked dirty here so that a video panel set before Awake, when SetVideoPlayer returned
		// early, is still shown on the next Refresh.
		videoDirty = true;

        animationProgressBar = TransformHelpers.FindNest(animationCtrl.transform, "SliderProgress").GetComponent<Slider>();
		animationCtrl.OnPlayClick += animationPlayClick;
		animationCtrl.OnFastClick += animationFastClick;
    }

	/// <summary>
	/// Called through the layout component's OnUpdate. Animation progress is copied only while the
	/// control reports that it is playing, and a finished player makes the control run its Finish
	/// step.
	/// </summary>
	private void update(){
		if( videoProgressBar!=null && video!=null ){
			settingVideoProgress = true;
			videoProgressBar.value = video.Progress();
			settingVideoProgress = false;
		}
        if (animationPlayer != null && animationCtrl.IsPlaying)
        {
            var p = animationPlayer.Progress;
            animationProgressBar.value = p;

            if (animationPlayer.Finish)
            {
                animationCtrl.Finish();
            }
        }
	}

	public void SetVideoPlayer(ARUIVideoPanel videoPanel){
		video = videoPanel;
		videoDirty = true;
		// Before Awake there are no controls yet, so the dirty flag carries the request to the
		// next refresh.
		if (videoCtrl == null) { return;}
		refreshVideo ();
	}

	private void refreshVideo(){
		if( !videoDirty){ return ; }
		if( video==null ){
			if( videoCtrl.isActiveAndEnabled ){
				videoCtrl.PlayClose();
			}
			return ;
		}
		videoCtrl.gameObject.SetActive (true);
		toggleVideoPlay.SetOn (true, true);
		videoDirty = false;
	}

    public void SetAnimationPlayer(AnimationPlayer animPlayer)
	{
		animationPlayer = animPlayer;
	}
	/// <summary>
	/// Both animation handlers expect SetAnimationPlayer to have been called first.
	/// </summary>
	private void animationPlayClick( bool play ){
		if( play ){
			animationPlayer.Play ();
		}else{
			animationPlayer.Pause ();
		}
	}
	private void animationFastClick(int fast){
		animationPlayer.Fast (fast);
	}


	public override void Refresh (){
		txtBox.TxtTitle.text = strTitle;
		txtBox.TxtContent.text = strContent;

		refreshVideo ();
	}
	/// <summary>
	/// The animation control is shown only when the location manager's current show type is
	/// Animation; each time, it is marked playing and its speed is reset.
	/// </summary>
	public override void Active (){
		base.Active ();

		if (LocationManager.Default.CurrentShowType == LocationManager.LocationType.Animation) {
			animationCtrl.IsPlaying = true;
			animationCtrl.ResetFast ();
			animationCtrl.gameObject.SetActive (true);
		}
	}	

	public override void WillHide (){
		base.WillHide ();
	}

	/// <summary>
	/// Does not hide directly: the close animation ends in the text group's OnClose handler, which
	/// calls base.Hide.
	/// </summary>
	public override void Hide (){
		textGroup.PlayClose ();
	}
}
