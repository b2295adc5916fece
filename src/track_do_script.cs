/*
 * Each frame, polls the ARManager's tracking result and, while runingTrackingState is non-zero,
 * shows the moon meshes for the tracked target type. It also sets three Animator integer
 * parameters, toggles the points manager and picks one of three scan-hint UI presets.
 * checkTrackingState runs first in Update because the branch after it reads the flags it sets. The
 * public transform methods place the basic moon model for each platform. Image AR uses fixed
 * values; object AR uses server values, which GetPlanetTransformObjectAR must store before
 * planetTransformSetAObjectAR runs. Rotation values go to planetsManager_Moon rather than to the
 * model.
 */
using UnityEngine;

public class track_do_script : MonoBehaviour {

	//---------End Time Manager's Object---------
	public GameObject getTrackControl;
	//-------------------------------------------

	public GameObject debug_position_UI_Get;

	//--------Change Moon basic Model's Status--------
	public GameObject scene_b_logo_a_text_Animator;
	/// <summary>
	/// The MeshRenderer, Collider, Animator and Transform of this object are all used: it is the
	/// model that the transform methods move and scale.
	/// </summary>
	public GameObject moon_basic_model_Animator;
	/// <summary>
	/// Shown instead of the basic model when a marker target is tracked.
	/// </summary>
	public GameObject moon_basic_objectAR_Get; 
	/// <summary>
	/// Its mesh is visible only while a marker target is tracked.
	/// </summary>
	public GameObject moon_basic_debug_Get;
	public GameObject gebaini_location_Get;
	public GameObject digukeng_location_Get;
	/// <summary>
	/// Visible only under the running-state-2 UI preset; Start and the other presets hide it.
	/// </summary>
	public GameObject moon_temp;
	//------------------------------------------------

	//---------Refresh current point shown---------
	public GameObject points_manager_active_Get;
	//---------------------------------------------

	//------------Judge Corrent Tracking State -------------
	public GameObject scene_b_mainControl_Get;
	/// <summary>
	/// This script never writes this field. At 0, tracking results are ignored; 1 or 2 picks the
	/// scan UI preset used when no target is tracked.
	/// </summary>
	public int runingTrackingState;
	public GameObject scene_b_bottom_1_text_Get;
	public GameObject scene_b_bottom_1_text_imagear_Get;
	public GameObject scene_b_scanimage_singledirect_icon_image_Get;
	public GameObject scene_b_scanimage_singledirect_icon_image_imagear_Get;
	public GameObject scene_b_scanimage_help_image_button_Get;
	public GameObject scene_b_scanimage_help_image_button_imagear_Get;
	public GameObject scene_b_unCombine_bg_image_Get;
	/// <summary>
	/// True while an image or marker target is tracked, and false once tracking is lost in a
	/// non-zero running state. It stays unchanged while the running state is 0.
	/// </summary>
	public bool trackjudge;
	//--------------------------------------------

	//Track Mode
	private int isImageTarget;
	private int isObjectTarget;

	//ARmanager Get
	public GameObject ARManagerObj;
	/// <summary>
	/// Cached in Start; Update reads it on every frame.
	/// </summary>
	private ARManager mARManager;



	//track debug Text
	public GameObject trackdisplayText;

	//Platform
	public GameObject GetCurrentPlatformForTrackDo;
	/// <summary>
	/// Compared against "ANDROID" and "IOS"; any other value makes both transform-setting methods
	/// do nothing.
	/// </summary>
	private string platform_judge;

	//get planet transform object
	private UserPlanetInfoItemsOptionsJsonClass userPlanetInfoItemOptionsJsonClassInstance;
	


	/// <summary>
	/// Hides all scan-hint UI, the points manager and moon_temp, so none of them shows before
	/// tracking is evaluated.
	/// </summary>
	void Start () {
		//Get current Platform
		platform_judge = GetCurrentPlatformForTrackDo.GetComponent<currentPlatformJudge> ().currentPlatformGet;

		scene_b_bottom_1_text_Get.SetActive (false);
		scene_b_bottom_1_text_imagear_Get.SetActive (false);
		scene_b_scanimage_singledirect_icon_image_Get.SetActive (false);
		scene_b_scanimage_singledirect_icon_image_imagear_Get.SetActive (false);
		scene_b_scanimage_help_image_button_Get.SetActive (false);
		scene_b_scanimage_help_image_button_imagear_Get.SetActive (false);
		scene_b_unCombine_bg_image_Get.SetActive (false);
		points_manager_active_Get.SetActive (false);

		//Initialize the class's instance
		userPlanetInfoItemOptionsJsonClassInstance = new UserPlanetInfoItemsOptionsJsonClass ();

		//hide moon_temp
		moon_temp.SetActive(false);

		//Get ARManager
		mARManager = ARManagerObj.GetComponent<ARManager>();

	}



	/// <summary>
	/// Example: with runingTrackingState 1, a tracked marker turns on the object-AR and debug
	/// meshes, applies the state-1 UI and sets the animators to 1. When that marker is lost, every
	/// mesh and the collider turn off, the state-1 UI stays and the animators drop to 0.
	/// </summary>
	void Update () {
		//determine the current tracking state
		checkTrackingState();

		// At 0 only the UI is cleared; meshes, collider, animators and trackjudge keep the values
		// from the last non-zero frame.
		if (runingTrackingState != 0) {

			// An image target always applies the state-2 UI preset and a marker always applies the
			// state-1 preset, whatever runingTrackingState holds.
			if (isImageTarget == 1) {
				moon_basic_model_Animator.GetComponent<MeshRenderer> ().enabled = true;
				moon_basic_objectAR_Get.GetComponent<MeshRenderer> ().enabled = false;
				moon_basic_debug_Get.GetComponent<MeshRenderer> ().enabled = false;
				gebaini_location_Get.GetComponent<MeshRenderer> ().enabled = true;
				digukeng_location_Get.GetComponent<MeshRenderer> ().enabled = true;
				// The collider is on with either target type and off when tracking is lost, so the
				// untracked model gets no raycast or physics hits.
				moon_basic_model_Animator.GetComponent<Collider> ().enabled = true;
				SwitchRuningState2scanimage();
				trackjudge = true;
				// All three animators get 1 while tracked and 0 when lost.
				scene_b_logo_a_text_Animator.GetComponent<Animator> ().SetInteger ("scene_b_logo_a_text_judge", 1);
				moon_basic_model_Animator.GetComponent<Animator> ().SetInteger ("Moon_basic_trackjudge", 1);
				moon_basic_objectAR_Get.GetComponent<Animator> ().SetInteger ("Moon_basic_objectar_trackjudge", 1);
				points_manager_active_Get.SetActive (true);

			} else if (isObjectTarget == 1) {
				moon_basic_model_Animator.GetComponent<MeshRenderer> ().enabled = false;
				moon_basic_objectAR_Get.GetComponent<MeshRenderer> ().enabled = true;
				moon_basic_debug_Get.GetComponent<MeshRenderer> ().enabled = true;
				gebaini_location_Get.GetComponent<MeshRenderer> ().enabled = true;
				digukeng_location_Get.GetComponent<MeshRenderer> ().enabled = true;
				moon_basic_model_Animator.GetComponent<Collider> ().enabled = true;
				SwitchRuningState1scanimage();
				trackjudge = true;
				scene_b_logo_a_text_Animator.GetComponent<Animator> ().SetInteger ("scene_b_logo_a_text_judge", 1);
				moon_basic_model_Animator.GetComponent<Animator> ().SetInteger ("Moon_basic_trackjudge", 1);
				moon_basic_objectAR_Get.GetComponent<Animator> ().SetInteger ("Moon_basic_objectar_trackjudge", 1);
				points_manager_active_Get.SetActive (true);

			} else {
				moon_basic_model_Animator.GetComponent<MeshRenderer> ().enabled = false;
				moon_basic_objectAR_Get.GetComponent<MeshRenderer> ().enabled = false;
				moon_basic_debug_Get.GetComponent<MeshRenderer> ().enabled = false;
				gebaini_location_Get.GetComponent<MeshRenderer> ().enabled = false;
				digukeng_location_Get.GetComponent<MeshRenderer> ().enabled = false;
				moon_basic_model_Animator.GetComponent<Collider> ().enabled = false;

				//judge current tracking State
				if (runingTrackingState == 1) {
					SwitchRuningState1scanimage();
				}
				if (runingTrackingState == 2) {
					SwitchRuningState2scanimage();
				}

				trackjudge = false;
				scene_b_logo_a_text_Animator.GetComponent<Animator> ().SetInteger ("scene_b_logo_a_text_judge", 0);
				moon_basic_model_Animator.GetComponent<Animator> ().SetInteger ("Moon_basic_trackjudge", 0);
				moon_basic_objectAR_Get.GetComponent<Animator> ().SetInteger ("Moon_basic_objectar_trackjudge", 0);
				points_manager_active_Get.SetActive (false);

			}

		} else {
			SwitchRuningState0scanimage();
		}

	}

	/// <summary>
	/// The marker state is checked first. TOS_Marker sets the object flag and TOS_Image sets the
	/// image flag, while any other state leaves both at 0 and Update takes the lost branch.
	/// </summary>
	void checkTrackingState(){
		isImageTarget = 0;
		isObjectTarget = 0;

		if (mARManager.mCurTrackingResultInfo.mCurTrackingObjState == TrackingResultInfo.TrackingObjectState.TOS_Marker) {
			isObjectTarget = 1;
		}else if (mARManager.mCurTrackingResultInfo.mCurTrackingObjState == TrackingResultInfo.TrackingObjectState.TOS_Image) {
			isImageTarget = 1;
		}
	}

	/// <summary>
	/// Each of the three presets sets the same seven UI objects plus moon_temp, so switching
	/// between presets leaves nothing on from the one before.
	/// </summary>
	void SwitchRuningState0scanimage(){
		scene_b_bottom_1_text_Get.SetActive (false);
		scene_b_bottom_1_text_imagear_Get.SetActive (false);
		scene_b_scanimage_singledirect_icon_image_Get.SetActive (false);
		scene_b_scanimage_singledirect_icon_image_imagear_Get.SetActive (false);
		scene_b_scanimage_help_image_button_Get.SetActive (false);
		scene_b_scanimage_help_image_button_imagear_Get.SetActive (false);
		scene_b_unCombine_bg_image_Get.SetActive (false);
		moon_temp.SetActive (false);
	}
	/// <summary>
	/// Shows the plain hint text, icon and help button plus the uncombine background, and hides
	/// their imagear versions.
	/// </summary>
	void SwitchRuningState1scanimage(){
		scene_b_bottom_1_text_Get.SetActive (true);
		scene_b_bottom_1_text_imagear_Get.SetActive (false);
		scene_b_scanimage_singledirect_icon_image_Get.SetActive (true);
		scene_b_scanimage_singledirect_icon_image_imagear_Get.SetActive (false);
		scene_b_scanimage_help_image_button_Get.SetActive (true);
		scene_b_scanimage_help_image_button_imagear_Get.SetActive (false);
		scene_b_unCombine_bg_image_Get.SetActive (true);
		moon_temp.SetActive (false);
	}
	/// <summary>
	/// Shows the imagear versions and moon_temp, and hides the plain versions and the uncombine
	/// background.
	/// </summary>
	void SwitchRuningState2scanimage(){
		scene_b_bottom_1_text_Get.SetActive (false);
		scene_b_bottom_1_text_imagear_Get.SetActive (true);
		scene_b_scanimage_singledirect_icon_image_Get.SetActive (false);
		scene_b_scanimage_singledirect_icon_image_imagear_Get.SetActive (true);
		scene_b_scanimage_help_image_button_Get.SetActive (false);
		scene_b_scanimage_help_image_button_imagear_Get.SetActive (true);
		scene_b_unCombine_bg_image_Get.SetActive (false);
		moon_temp.SetActive (true);
	}

	//Set Planet Transform as A's state for AR
	public void planetTransformSetAImageAR(){
		// Android lifts the model to y 85.5 while iOS keeps it at the origin. Both use scale 0.05
		// and pass 0,0,0,1, the same values planetTransformSetNoAR uses as its rotation.
		if (platform_judge == "ANDROID") {
			moon_basic_model_Animator.GetComponent<Transform> ().position = new Vector3 (0.0f, +85.5f, 0.0f);
			moon_basic_model_Animator.GetComponent<Transform> ().localScale = new Vector3 (0.05f, 0.05f, 0.05f);
			Refresh_pointLocalposition_to_fit_click_Get.GetComponent<planetsManager_Moon> ().refreshPointsTransformInfo (0.0f,0.0f,0.0f,1.0f);
		}

		if (platform_judge == "IOS") {
			moon_basic_model_Animator.GetComponent<Transform> ().position = new Vector3 (0.0f, 0.0f, 0.0f);
			moon_basic_model_Animator.GetComponent<Transform> ().localScale = new Vector3 (0.05f, 0.05f, 0.05f);
			Refresh_pointLocalposition_to_fit_click_Get.GetComponent<planetsManager_Moon> ().refreshPointsTransformInfo (0.0f,0.0f,0.0f,1.0f);
		}		
	}

	//Get planet's A traansform from server 
	public void GetPlanetTransformObjectAR(UserPlanetInfoItemsOptionsJsonClass GetPlanetTransformObjectARFromServer){
		// A null argument is stored anyway and only logged; planetTransformSetAObjectAR reads its
		// fields, so a non-null value must be stored first.
		userPlanetInfoItemOptionsJsonClassInstance = GetPlanetTransformObjectARFromServer;
		if (userPlanetInfoItemOptionsJsonClassInstance == null) {
			print ("get planet's transform error");
		} 
	}

	/// <summary>
	/// This object's planetsManager_Moon receives the rotation values from both platform branches.
	/// </summary>
	public GameObject Refresh_pointLocalposition_to_fit_click_Get;

	//Set Planet Transform as A's state for Object AR
	public void planetTransformSetAObjectAR(){
		//judge platform
		if (platform_judge == "ANDROID") {
			//Set Planet's Transform as A's state
			moon_basic_model_Animator.GetComponent<Transform> ().position = new Vector3 (userPlanetInfoItemOptionsJsonClassInstance.androidTx, userPlanetInfoItemOptionsJsonClassInstance.androidTy, userPlanetInfoItemOptionsJsonClassInstance.androidTz);
			// Only position and scale are set on the model; the four rotation values go only to
			// refreshPointsTransformInfo.
			moon_basic_model_Animator.GetComponent<Transform> ().localScale = new Vector3 (userPlanetInfoItemOptionsJsonClassInstance.androidSx, userPlanetInfoItemOptionsJsonClassInstance.androidSy, userPlanetInfoItemOptionsJsonClassInstance.androidSz);

			//refresh the UI position
			Refresh_pointLocalposition_to_fit_click_Get.GetComponent<planetsManager_Moon>().refreshPointsTransformInfo(userPlanetInfoItemOptionsJsonClassInstance.androidRx,userPlanetInfoItemOptionsJsonClassInstance.androidRy,userPlanetInfoItemOptionsJsonClassInstance.androidRz,userPlanetInfoItemOptionsJsonClassInstance.androidRw);
		}

		// The iOS branch reads the ios-prefixed fields in the same order as the Android branch
		// reads its own.
		if (platform_judge == "IOS") {
			//Set Planet's Transform as A's state
			moon_basic_model_Animator.GetComponent<Transform> ().position = new Vector3 (userPlanetInfoItemOptionsJsonClassInstance.iosTx, userPlanetInfoItemOptionsJsonClassInstance.iosTy, userPlanetInfoItemOptionsJsonClassInstance.iosTz);
			moon_basic_model_Animator.GetComponent<Transform> ().localScale = new Vector3 (userPlanetInfoItemOptionsJsonClassInstance.iosSx, userPlanetInfoItemOptionsJsonClassInstance.iosSy, userPlanetInfoItemOptionsJsonClassInstance.iosSz);

			//refresh the UI
			Refresh_pointLocalposition_to_fit_click_Get.GetComponent<planetsManager_Moon>().refreshPointsTransformInfo(userPlanetInfoItemOptionsJsonClassInstance.iosRx,userPlanetInfoItemOptionsJsonClassInstance.iosRy,userPlanetInfoItemOptionsJsonClassInstance.iosRz,userPlanetInfoItemOptionsJsonClassInstance.iosRw);
		}

	}

	//Set Planet Transform as A's state for NO AR
	void planetTransformSetNoAR(){
		// Resets the model to the origin with identity rotation, using the same 0.05 scale as
		// image AR.
		moon_basic_model_Animator.GetComponent<Transform> ().position = new Vector3 (0.0f, 0.0f, 0.0f);
		moon_basic_model_Animator.GetComponent<Transform> ().rotation = new Quaternion(0.0f,0.0f,0.0f,1.0f);
		moon_basic_model_Animator.GetComponent<Transform> ().localScale = new Vector3 (0.05f, 0.05f, 0.05f);
	}
}
