/*
 * Drives a playback control panel whose Animator slides it in and out, with play and pause images
 * that swap to match IsPlaying and a fast button that cycles through speed multiples. Awake wires
 * the button clicks. Each handler first updates the state and then raises OnPlayClick or
 * OnFastClick, so listeners see the new values. PlayClose only starts the out animation, while
 * CloseEvent raises OnClose separately.
 */
using UnityEngine;
using UnityEngine.UI;
using DordeZo;
using DordeZo.Services;

public class AnimationCtrlComponent : MonoBehaviour {

	public delegate void OnCloseEvent();
	public event OnCloseEvent OnClose;


	public delegate void PlayEventDelegate(bool isPlay);
	public event PlayEventDelegate OnPlayClick;

	public delegate void FastEventDelegate(int multiple);
	public event FastEventDelegate OnFastClick;

	public Animator anim;
	public bool IsPlaying;
	public Image imgPlay;
	public Image imgPause;

	public int[] FastMultiple;//倍速列表

	int multipleIndex = 0;
	/// <summary>
	/// Reads FastMultiple at multipleIndex, which starts at 0, so FastMultiple needs at least one
	/// entry before any read.
	/// </summary>
	public int CurrentMultiple{
		get{
			return FastMultiple[multipleIndex];
		}
	}
	public Button btnFast;
	public Text txtFast;
	
	//交互触发按钮
	Button btnPlay;
	Button btnPause;

	void Awake(){
		//查找
		btnPlay = imgPlay.GetComponentInChildren<Button>();
		btnPause = imgPause.GetComponentInChildren<Button>();
		txtFast.font = FontService.Default.GetFont(
			"Montserrat", null);

		btnPlay.onClick.AddListener(this.onPlay);
		btnPause.onClick.AddListener(this.onPause);
		btnFast.onClick.AddListener(this.onFast);
		
		refreshButtonState();
	}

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
		refreshButtonState();
	}

	public void PlayClose(){
		anim.Play("videoOut");
	}

	public void CloseEvent(){
		if (OnClose != null){
			OnClose();
		}
	}

	//关于暂停的动作
	void onPlay(){
		IsPlaying = true;
		refreshButtonState();
		
		if (OnPlayClick != null){
			OnPlayClick(this.IsPlaying);
		}
	}

	void onPause(){
		IsPlaying = false;
		refreshButtonState();
		// Pausing drops the speed back to the first multiple before listeners get
		// OnPlayClick(false).
		ResetFast();
		
		if (OnPlayClick != null){
			OnPlayClick(this.IsPlaying);
		}
	}

	void onFast(){
		updateFastState();

		if (OnFastClick != null){
			OnFastClick(this.CurrentMultiple);
		}
	}

	void refreshButtonState(){
		// Exactly one image is active: the play image while stopped, the pause image while
		// playing.
		imgPlay.gameObject.SetActive(!IsPlaying);
		imgPause.gameObject.SetActive(IsPlaying);
	}

	void updateFastState(){
		// With FastMultiple {1,2,4}, clicks move the index 1, 2, 0, so the label shows ×2, ×4,
		// then nothing.
		this.multipleIndex += 1;
		if(multipleIndex >= FastMultiple.Length){
			multipleIndex = 0;
		}

		SetFast(CurrentMultiple);
		
		// Choosing a speed also switches to the playing look, but only OnFastClick is raised, not
		// OnPlayClick.
		IsPlaying = true;
		refreshButtonState();
	}

	public void ResetFast(){
		multipleIndex = 0 ;
		SetFast(CurrentMultiple);
	}

	public void SetFast(int multiple){
		string result = "×" + multiple;
		// A multiple of 1 shows no label at all.
		if(multiple == 1){
			result = string.Empty;
		}

		txtFast.text = result;
	}

	public void Finish(){
		// Finish takes the pause path, so listeners receive OnPlayClick(false) and the speed
		// resets.
		onPause();
	}
}
