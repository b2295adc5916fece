/*
 * Drives the Earth notebook scene as image tracking is found and lost, and as the view switches
 * between the globe and a terrain model. Start makes every faded material transparent.
 * notebook_scene_trackingOnDo starts a six-second intro in Update that fades in and spins the coin
 * and the globe, then hides the coin and sets Earth_basic_rotateRun. notebook_scene_trackingLostDo
 * fades from the captured alphas over half a second, or clears them at once in terrain view.
 * currentDisplayState (0 before any tracking, 1 globe, 2 terrain) picks the path each tracking
 * event takes, and the Animator integer parameters follow it. StateAllHide runs the lost path when
 * entered.
 */
using Notebook.Earth;
using DordeZo.Model;
using UnityEngine;

public class EarthNotebook_scene_animControl : MonoBehaviour {

	private Animator notebook_scene_animator;
	public float notebook_scene_aniPlaySpeed = 1;

	public GameObject mainCenter_coin;
	public GameObject Gaea_word;
	public AnimationCurve mainCenter_coin_anicurv;
	public AnimationCurve mainCenter_coin_alpha;


	public GameObject Earth_basic;
	public GameObject EarthNoteBook_cloud;
	public GameObject EarthNoteBook_atmosphere;
	public GameObject Earth_word;
	public AnimationCurve GaeaWord_EarthWord_anicurv;
	public AnimationCurve Earth_basic_alpha;
	public AnimationCurve Earth_basic_afterIn;

	/// <summary>
	/// Set when the intro ends. notebook_scene_ToTerriainDo requires it, StateEarthShow polls it,
	/// and while it is true Update deactivates the coin every frame.
	/// </summary>
	public bool Earth_basic_rotateRun;


	private bool mainCenter_coin_anim_Run;
	private float mainCenter_coin_anim_playedTime;
	private float mainCenter_coin_currentAlpha;

	private bool Earth_basic_lostAnim;
	/// <summary>
	/// Remaining fade-out time, counted down from 0.5 s. The curve is sampled at twice this value,
	/// so its input runs from 1 to 0.
	/// </summary>
	private float Earth_basic_lostAnim_playedTime = 0.5f;
	private float Earth_basic_currentAlpha;
	public AnimationCurve Earth_basic_lostAnimationCurve;

	public GameObject galaxy_env;
	public GameObject notebook_scene_CurrentTerriain;

	private int currentDisplayState;

	// Use this for initialization
	void Start () {
		notebook_scene_animator = GetComponent<Animator> ();
		// Each color keeps the RGB that Update writes later, so the fades only ever change alpha.
		Earth_basic.GetComponent<MeshRenderer> ().material.SetColor ("_MainTexColor", new Color (0.5f, 0.5f, 0.5f, 0));
		EarthNoteBook_cloud.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1f, 1f, 1f, 0));
		EarthNoteBook_atmosphere.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (0.0666f, 0.1333f, 1f, 0f));
		mainCenter_coin.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, 0));
		Gaea_word.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, 0));
		Earth_word.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, 0));
		galaxy_env.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, 0));


	}
	
	// Update is called once per frame
	void Update () {
		// Copied every frame so that changes to notebook_scene_aniPlaySpeed take effect at once.
		notebook_scene_animator.speed = notebook_scene_aniPlaySpeed;

		if (mainCenter_coin_anim_Run) {
			// The intro lasts 6 s. The first 3 s drive all the fades and spins, and the last 3 s
			// only ease the globe's spin.
			if (mainCenter_coin_anim_playedTime < 6) {
				mainCenter_coin_anim_playedTime += Time.deltaTime;
				if (mainCenter_coin_anim_playedTime < 3f) {
					// Time is scaled by about 1/3 to give the curves an input of 0 to 1, so 1.5 s
					// samples 0.5. Rotate adds a step each frame, so the curve gives degrees per
					// frame, not an absolute angle.
					mainCenter_coin.transform.Rotate (0, 0, mainCenter_coin_anicurv.Evaluate (mainCenter_coin_anim_playedTime * 0.333f) * 150, Space.World);
					Earth_basic.GetComponent<MeshRenderer> ().material.SetColor ("_MainTexColor", new Color (0.5f, 0.5f, 0.5f, Earth_basic_alpha.Evaluate (mainCenter_coin_anim_playedTime * 0.333f)));
					EarthNoteBook_cloud.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1f, 1f, 1f, Earth_basic_alpha.Evaluate (mainCenter_coin_anim_playedTime * 0.333f)));
					EarthNoteBook_atmosphere.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (0.0666f, 0.1333f, 1f, Earth_basic_alpha.Evaluate (mainCenter_coin_anim_playedTime * 0.333f)));
					// The galaxy backdrop only reaches half the globe's alpha.
					galaxy_env.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, 0.5f * Earth_basic_alpha.Evaluate (mainCenter_coin_anim_playedTime * 0.333f)));
					mainCenter_coin.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, mainCenter_coin_alpha.Evaluate (mainCenter_coin_anim_playedTime * 0.333f)));
					Gaea_word.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, GaeaWord_EarthWord_anicurv.Evaluate (mainCenter_coin_anim_playedTime * 0.336f)));				
					// Earth_word uses one minus the Gaea curve, so the two words crossfade.
					Earth_word.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, 1f - GaeaWord_EarthWord_anicurv.Evaluate (mainCenter_coin_anim_playedTime * 0.333f)));
					// The globe's spin curve is sampled at 0.2 per second and reaches an input of
					// 0.6 at 3 s.
					Earth_basic.transform.Rotate (0, mainCenter_coin_anicurv.Evaluate (mainCenter_coin_anim_playedTime * 0.2f) * -150f, 0, Space.World);
				} else {					
					// Subtracting 3 and scaling by 0.333 maps seconds 3 to 6 onto curve inputs 0
					// to 1.
					Earth_basic.transform.Rotate (0, Earth_basic_afterIn.Evaluate ((mainCenter_coin_anim_playedTime -3) * 0.333f) * -25f, 0, Space.World);
				}

			} else {
				mainCenter_coin_anim_Run = false;
				mainCenter_coin_anim_playedTime = 0;
				// A quaternion of (0,1,0,0) is a 180 degree turn about Y, the same reset used when
				// the intro starts.
				mainCenter_coin.transform.rotation = new Quaternion (0, 1, 0, 0);
				Earth_basic_rotateRun = true;
			}
		}
		if (Earth_basic_rotateRun) {
			mainCenter_coin.SetActive (false);
		}

		if (Earth_basic_lostAnim) {
			// Each alpha is the curve times the alpha captured at loss, so the fade starts from
			// wherever the intro had reached. The coin and Gaea_word use the coin's captured
			// alpha, and the other parts use the globe's.
			if (Earth_basic_lostAnim_playedTime >= 0) {
				Earth_basic_lostAnim_playedTime -= Time.deltaTime;
				Earth_basic.GetComponent<MeshRenderer> ().material.SetColor ("_MainTexColor", new Color (0.5f, 0.5f, 0.5f, Earth_basic_lostAnimationCurve.Evaluate (Earth_basic_lostAnim_playedTime * 2f) * Earth_basic_currentAlpha));
				EarthNoteBook_cloud.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1f, 1f, 1f, Earth_basic_lostAnimationCurve.Evaluate (Earth_basic_lostAnim_playedTime * 2f) * Earth_basic_currentAlpha));
				EarthNoteBook_atmosphere.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (0.0666f, 0.1333f, 1f, Earth_basic_lostAnimationCurve.Evaluate (Earth_basic_lostAnim_playedTime * 2f) * Earth_basic_currentAlpha));
				galaxy_env.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, Earth_basic_lostAnimationCurve.Evaluate (Earth_basic_lostAnim_playedTime * 2f) * Earth_basic_currentAlpha));				

				mainCenter_coin.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, Earth_basic_lostAnimationCurve.Evaluate (Earth_basic_lostAnim_playedTime * 2f) * mainCenter_coin_currentAlpha));
				Gaea_word.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, Earth_basic_lostAnimationCurve.Evaluate (Earth_basic_lostAnim_playedTime * 2f) * mainCenter_coin_currentAlpha));				
				Earth_word.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (1f, 1f, 1f, Earth_basic_lostAnimationCurve.Evaluate (Earth_basic_lostAnim_playedTime * 2f) * Earth_basic_currentAlpha));
			} else {
				Earth_basic_lostAnim = false;
				// The timer is left at 1 here, and notebook_scene_trackingLostDo sets it back to
				// 0.5 before the next fade.
				Earth_basic_lostAnim_playedTime = 1f;
			}
		}
	}


	public void notebook_scene_trackingOnDo(){
		// In terrain view, regaining tracking keeps the terrain, nudges the terrain animator and
		// snaps the globe materials back to opaque.
		if (currentDisplayState == 2) {
			notebook_scene_ToTerriainReTrackingOnDo ();
			notebook_scene_animator.SetInteger ("EarthNoteBook_scene_trackingjudge", 2);
			Earth_basic.GetComponent<MeshRenderer> ().material.SetColor ("_MainTexColor", new Color (0.5f, 0.5f, 0.5f, 1));
			EarthNoteBook_cloud.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1f, 1f, 1f, 1));
			EarthNoteBook_atmosphere.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (0.0666f, 0.1333f, 1f, 1f));
		} else {
			// Outside terrain view, the intro restarts from scratch with the coin shown, timers
			// and flags reset and the globe at its starting rotation.
			mainCenter_coin.SetActive (true);
			notebook_scene_animator.SetInteger ("EarthNoteBook_scene_trackingjudge", 1);
			mainCenter_coin_anim_Run = true;
			mainCenter_coin_anim_playedTime = 0;
			mainCenter_coin.transform.rotation = new Quaternion (0, 1, 0, 0);
			Earth_basic.transform.rotation = new Quaternion (0.5f, 0.5f, 0.5f, 0.5f);
			// Cancels a running fade-out so it does not fight the intro's alpha writes.
			Earth_basic_lostAnim = false;
			Earth_basic_rotateRun = false;
			currentDisplayState = 1;
		}
		
	}

	public void notebook_scene_trackingLostDo(){
		// In globe view the fade starts from the alphas captured below. With state 0 neither
		// branch runs.
		if (currentDisplayState == 1) {
			notebook_scene_animator.SetInteger ("EarthNoteBook_scene_trackingjudge", 0);
			Earth_basic_currentAlpha = Earth_basic.GetComponent<MeshRenderer> ().material.GetColor ("_MainTexColor").a;
			mainCenter_coin_currentAlpha = mainCenter_coin.GetComponent<MeshRenderer> ().material.GetColor ("_MainColor").a;
			Earth_basic_lostAnim = true;
			Earth_basic_lostAnim_playedTime = 0.5f;
			// Stopping the intro keeps it from overwriting alphas during the fade.
			mainCenter_coin_anim_Run = false;
			Earth_basic_rotateRun = false;

		} // change color not animation curve anim
		// In terrain view nothing fades. The globe is cleared at once and the words are
		// deactivated. currentDisplayState stays 2, so regaining tracking returns to terrain view,
		// and only notebook_scene_ToNotebookDo reactivates the words.
		if (currentDisplayState == 2) {
			notebook_scene_animator.SetInteger ("EarthNoteBook_scene_trackingjudge", 0);
			Earth_basic.GetComponent<MeshRenderer> ().material.SetColor ("_MainTexColor", new Color (0.5f, 0.5f, 0.5f, 0));
			EarthNoteBook_cloud.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (1f, 1f, 1f, 0));
			EarthNoteBook_atmosphere.GetComponent<MeshRenderer> ().material.SetColor ("_MainColor", new Color (0.0666f, 0.1333f, 1f, 0f));
			Gaea_word.SetActive (false);
			Earth_word.SetActive (false);
			if (notebook_scene_CurrentTerriain != null) {
				notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 0);
			}
		}
	}

	public void notebook_scene_ToTerriainDo(){
		// This switch waits until the intro has ended and a terrain object is assigned.
		// LoadTerrain reads EarthNotebookManager.Default.CurrentLocation, so callers set it first.
		if (Earth_basic_rotateRun && notebook_scene_CurrentTerriain != null) {
			notebook_scene_animator.SetInteger ("EarthNoteBook_scene_trackingjudge", 2);
			notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 1);
			currentDisplayState = 2;
			var terrain = notebook_scene_CurrentTerriain.GetComponent<ASTerrainController> ();
			terrain.StartCoroutine (terrain.LoadTerrain (EarthNotebookManager.Default.CurrentLocation));
		}
	}

	public void notebook_scene_ToNotebookDo(){
		// Returns to globe view, restores the words hidden on loss and hides the terrain. Unlike
		// the switch to terrain, it does not wait for the intro.
		if (notebook_scene_CurrentTerriain != null) {
			notebook_scene_animator.SetInteger ("EarthNoteBook_scene_trackingjudge", 1);
			notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 0);
			Gaea_word.SetActive (true);
			Earth_word.SetActive (true);
			currentDisplayState = 1;
			var terrain = notebook_scene_CurrentTerriain.GetComponent<ASTerrainController> ();
			terrain.HideTerrain ();
		}

	}

	public void notebook_scene_ToTerriainReTrackingOnDo(){
		// The terrain animator parameter is set to 2 only while it reads 0, the value that the
		// lost path and the return to the notebook leave behind.
		if (notebook_scene_CurrentTerriain != null && notebook_scene_CurrentTerriain.GetComponent<Animator>().GetInteger("notebook_scene_terriain_notebook_judge") == 0) {
			notebook_scene_CurrentTerriain.GetComponent<Animator> ().SetInteger ("notebook_scene_terriain_notebook_judge", 2);
		}
	}
}


namespace Notebook.Earth
{
	/// <summary>
	/// The FSM state entered on tracking loss. It hides the location point and model mask UI, runs
	/// the control's lost path, resets the planet through OnLost and marks it as off scene.
	/// </summary>
	public class StateAllHide : DordeZo.FSM.StateBase
	{
		private EarthNotebook_scene_animControl ctrl;
		private NotebookPlanetRotation planet;
		public StateAllHide (EarthNotebook_scene_animControl ctrl, NotebookPlanetRotation planet)
		{
			this.ctrl = ctrl;
			this.planet = planet;
		}

		public override void Enter(){
			// reset, hide location point
			EarthNotebookManager.Default.HideLocationPoint ();
			EarthNotebookManager.Default.CloseModelMaskUI ();
			ctrl.notebook_scene_trackingLostDo ();
			planet.OnLost ();
			planet.IsOnScene = false;
		}

		public override void Exit(){
		}

		public override void Run()
		{
		}
	}
}
