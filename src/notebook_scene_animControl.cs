/*
 * Drives the notebook scene's visuals. It forwards a tracking state to an Animator integer and,
 * each frame, runs scripted fades and turns by writing alpha into the coin, moon and galaxy
 * materials. currentDisplayState is 0 at first, 1 in the moon view and 2 in the terrain view, and
 * it decides what tracking-on and tracking-lost do. Tracking on runs a six-second intro that ends
 * by setting moon_basic_rotateRun, which the state machine polls. Tracking lost runs a half-second
 * fade scaled by the alphas captured at that moment. The terrain methods need
 * notebook_scene_CurrentTerriain to be set first.
 */
using UnityEngine;

public class notebook_scene_animControl : MonoBehaviour {

	Animator notebook_scene_animator;

	public float notebook_scene_aniPlaySpeed = 1f;

	public GameObject mainCenter_coin;
	public GameObject diana;
	public AnimationCurve mainCenter_coin_anicurv;
	public AnimationCurve mainCenter_coin_alpha;

	public GameObject moon_basic;
	public GameObject moon;
	public AnimationCurve diana_moon_anicurv;
	public AnimationCurve moon_basic_alpha;
	public AnimationCurve moon_basic_afterIn;
	public bool moon_basic_rotateRun = false;

	bool mainCenter_coin_anim_Run = false;
	float mainCenter_coin_anim_playedTime = 0;
	float mainCenter_coin_currentAlpha = 0;

	bool moon_basic_lostAnim = false;
	float moon_basic_lostAnim_playedTime = 0.5f;
	float moon_basic_currentAlpha = 0;
	public AnimationCurve moon_basic_lostAnimationCurve;

	public GameObject galaxy_env;

	public GameObject notebook_scene_CurrentTerriain;

	int currentDisplayState = 0;

	// Use this for initialization
	void Start () {

		notebook_scene_animator = GetComponent<Animator> ();


		// Every animated material starts fully transparent, so nothing shows until tracking on
		// starts the intro.
		moon_basic.GetComponent<MeshRenderer> ().material.SetColor("_TintColor",new Color(1,1,1,0));
		mainCenter_coin.GetComponent<MeshRenderer> ().material.SetColor("_MainColor",new Color(1,1,1,0));
		diana.GetComponent<MeshRenderer> ().material.SetColor("_MainColor",new Color(1,1,1,0));
		moon.GetComponent<MeshRenderer> ().material.SetColor("_MainColor",new Color(1,1,1,0));

		galaxy_env.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor",new Color(1,1,1,0));
	}
	
	// Update is called once per frame
	void Update () {

		notebook_scene_animator.speed = notebook_scene_aniPlaySpeed;

		if(mainCenter_coin_anim_Run == true)
		{
			// Timeline: from 0 to 3 s everything fades in and spins; from 3 to 6 s only the moon
			// base keeps turning; then the intro resets and ends.
			if(mainCenter_coin_anim_playedTime < 6)
			{
				mainCenter_coin_anim_playedTime += Time.deltaTime;
				if(mainCenter_coin_anim_playedTime < 3)
				{
					// The 0.333 factor maps 0–3 s onto curve time 0–1. Rotate is applied every
					// frame, so the curve gives a per-frame step scaled by 150, not an absolute
					// angle.
					mainCenter_coin.transform.Rotate (0, 0, mainCenter_coin_anicurv.Evaluate(mainCenter_coin_anim_playedTime * 0.333f) * 150,Space.World);

					moon_basic.GetComponent<MeshRenderer> ().material.SetColor("_TintColor",new Color(1,1,1,moon_basic_alpha.Evaluate(mainCenter_coin_anim_playedTime * 0.333f)));
					galaxy_env.GetComponent<MeshRenderer> ().material.SetColor("_MainColor",new Color(1,1,1,0.5f * moon_basic_alpha.Evaluate(mainCenter_coin_anim_playedTime * 0.333f)));
					mainCenter_coin.GetComponent<MeshRenderer> ().material.SetColor("_MainColor",new Color(1,1,1,mainCenter_coin_alpha.Evaluate(mainCenter_coin_anim_playedTime * 0.333f)));
					diana.GetComponent<MeshRenderer> ().material.SetColor("_MainColor",new Color(1,1,1,diana_moon_anicurv.Evaluate(mainCenter_coin_anim_playedTime * 0.336f)));
					// The moon's alpha is one minus diana's curve, so the two cross-fade.
					moon.GetComponent<MeshRenderer> ().material.SetColor("_MainColor",new Color(1,1,1,1 - diana_moon_anicurv.Evaluate(mainCenter_coin_anim_playedTime * 0.333f)));


					// The 0.2 factor means this curve is only read up to 0.6 during the first
					// three seconds.
					moon_basic.transform.Rotate (0, mainCenter_coin_anicurv.Evaluate(mainCenter_coin_anim_playedTime * 0.2f) * -150,0,Space.World);
				}
				else
				{
					// Reads the after-in curve from 0 at 3 s to about 1 at 6 s.
					moon_basic.transform.Rotate (0, moon_basic_afterIn.Evaluate((mainCenter_coin_anim_playedTime - 3)* 0.333f) * -25,0,Space.World);
				}
			}
			else
			{
				mainCenter_coin_anim_Run = false;
				mainCenter_coin_anim_playedTime = 0;

				mainCenter_coin.transform.rotation = new Quaternion (0, 1, 0, 0);

				// Ends the intro; StateMoonShow waits for this flag.
				moon_basic_rotateRun = true;
			}
		}


		//显示连续转动
		if(moon_basic_rotateRun == true)
		{
			mainCenter_coin.SetActive (false);
		}

		//消失动画
		if(moon_basic_lostAnim == true)
		{
			// Counts down from 0.5 s while the curve is read at twice that, from 1 down to 0. Each
			// alpha is the curve value times the alpha captured when tracking was lost; diana uses
			// the coin's captured value.
			if(moon_basic_lostAnim_playedTime >= 0)
			{
				moon_basic_lostAnim_playedTime -= Time.deltaTime;

				moon_basic.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1, 1, 1, moon_basic_lostAnimationCurve.Evaluate (moon_basic_lostAnim_playedTime * 2) * moon_basic_currentAlpha));
				galaxy_env.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1, 1, 1, moon_basic_lostAnimationCurve.Evaluate (moon_basic_lostAnim_playedTime * 2) * moon_basic_currentAlpha));
				mainCenter_coin.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1, 1, 1, moon_basic_lostAnimationCurve.Evaluate (moon_basic_lostAnim_playedTime * 2) * mainCenter_coin_currentAlpha));
				diana.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1, 1, 1, moon_basic_lostAnimationCurve.Evaluate (moon_basic_lostAnim_playedTime * 2) * mainCenter_coin_currentAlpha));
				moon.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1, 1, 1, moon_basic_lostAnimationCurve.Evaluate (moon_basic_lostAnim_playedTime * 2) * moon_basic_currentAlpha));
			}
			else
			{
				moon_basic_lostAnim = false;
				// trackingLostDo sets this to 0.5 before each fade, so the 1 written here is
				// replaced.
				moon_basic_lostAnim_playedTime = 1;
			}
		}
	}

	public void notebook_scene_trackingOnDo()
	{
		// In the terrain view a returning track skips the intro and restarts the terrain
		// animation.
		if(currentDisplayState == 2)
		{
			notebook_scene_ToTerriainReTrackingOnDo();

			notebook_scene_animator.SetInteger ("notebook_scene_trackingjudge", 2);
			moon_basic.GetComponent<MeshRenderer>().material.SetColor ("_TintColor", new Color(1,1,1,1));
		}
		else
		{
			mainCenter_coin.SetActive (true);

			notebook_scene_animator.SetInteger ("notebook_scene_trackingjudge",1);

			mainCenter_coin_anim_Run = true;
			mainCenter_coin_anim_playedTime = 0;

			mainCenter_coin.transform.rotation = new Quaternion (0, 1, 0, 0);

			// Both objects return to fixed start rotations so the intro begins the same way each
			// time.
			moon_basic.transform.rotation = new Quaternion (0.5f, 0.5f, 0.5f, 0.5f);

			moon_basic_lostAnim = false;
			moon_basic_rotateRun = false;

			currentDisplayState = 1;
		}
	}

	public void notebook_scene_trackingLostDo()
	{
		// The current alphas are captured so the fade starts from wherever the intro had reached.
		if(currentDisplayState == 1)
		{
			notebook_scene_animator.SetInteger ("notebook_scene_trackingjudge",0);

			moon_basic_currentAlpha = moon_basic.GetComponent<MeshRenderer>().material.GetColor ("_TintColor").a;
			mainCenter_coin_currentAlpha = mainCenter_coin.GetComponent<MeshRenderer>().material.GetColor ("_MainColor").a;
			moon_basic_lostAnim = true;
			moon_basic_lostAnim_playedTime = 0.5f;
			mainCenter_coin_anim_Run = false;
			moon_basic_rotateRun = false;
		}


		// currentDisplayState stays 2 here, so a later trackingOnDo takes the terrain branch.
		if(currentDisplayState == 2)
		{
			notebook_scene_animator.SetInteger ("notebook_scene_trackingjudge",0);
			moon_basic.GetComponent<MeshRenderer>().material.SetColor ("_TintColor", new Color(1,1,1,0));

			diana.SetActive (false);
			moon.SetActive (false);

			if(notebook_scene_CurrentTerriain != null)
			{
				notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 0);
			}
		}
	}

	public void notebook_scene_ToTerriainDo()
	{
		// Acts only after the intro has finished and a terrain is set; otherwise the state does
		// not change.
		if(moon_basic_rotateRun && notebook_scene_CurrentTerriain != null)
		{
			notebook_scene_animator.SetInteger ("notebook_scene_trackingjudge",2);
			notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 1);

			currentDisplayState = 2;
		}
	}

	public void notebook_scene_ToNotebookDo()
	{
		if(notebook_scene_CurrentTerriain != null)
		{
			notebook_scene_animator.SetInteger ("notebook_scene_trackingjudge",1);
			notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 0);

			// Reactivates the objects that tracking-lost in the terrain view switched off.
			diana.SetActive (true);
			moon.SetActive (true);
			currentDisplayState = 1;
		}
	}



	public void notebook_scene_ToTerriainReTrackingOnDo()
	{
		if(notebook_scene_CurrentTerriain != null)
		{
			// Sets the terrain state to 2 only when it is 0, which it is after tracking was lost
			// in the terrain view.
			if(notebook_scene_CurrentTerriain.GetComponent<Animator>().GetInteger("notebook_scene_terriain_notebook_judge") == 0)
			{
				notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 2);
			}
		}
	}

}
