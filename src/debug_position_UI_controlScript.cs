/*
 * Provides an on-screen panel for nudging a planets object by rotation, translation and uniform
 * scale, and for setting a shader alpha on a debug planet. Each button handler passes a code from
 * 0 to 13 to one shared method. That method reads the step from an input field, applies it, and
 * prints the resulting transform together with the platform string read from currentPlatformJudge
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class debug_position_UI_controlScript : MonoBehaviour {

    public GameObject debug_position_UI_Get;
	public Slider debug_position_UI_ballalpha_slider_Get;
	private float debug_position_UI_ballalpha_slider_value;
	/// <summary>
	/// True while the panel is shown; the On/Off handlers set it together with the panel's
	/// visibility.
	/// </summary>
	public bool debug_position_mode_state;

	public GameObject planets_Get;
	public GameObject debug_position_UI_inputField_Get;
	public Text debug_position_UI_displayResult_text_Get;
	public GameObject planets_debug_Get;
	public GameObject GetCurrentPlatformForDebug;

	private string platform_judge;


	// Use this for initialization
	void Start () {
		// currentPlatformJudge sets its value in Awake, which for objects active at scene load
		// runs before this Start, so the platform label is already final here.
		platform_judge=GetCurrentPlatformForDebug.GetComponent<currentPlatformJudge> ().currentPlatformGet;
		// The default 0.6 is also written directly to the material's _AlphaGain, so the shader
		// matches the slider at startup.
		debug_position_UI_ballalpha_slider_Get.value = 0.6f;
		planets_debug_Get.GetComponent<MeshRenderer>().material.SetFloat("_AlphaGain", debug_position_UI_ballalpha_slider_Get.value);
		planets_debug_Get.SetActive (false);
		// The step size used by every button press starts at 1.
		debug_position_UI_inputField_Get.GetComponent<InputField> ().text = "1";
		debug_position_UI_Get.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void debug_position_UI_On(){
		planets_debug_Get.SetActive (true);
		debug_position_mode_state=true;
		debug_position_UI_Get.SetActive (true);
	}

	public void debug_position_UI_Off(){
		planets_debug_Get.SetActive (false);
		debug_position_mode_state=false;
		debug_position_UI_Get.SetActive (false);
	}

	public void uploadDebugData(){
	}

	//debug_UI_Rotation...
	public void debug_position_UI_RX_add_button_do(){
		debug_position_UI_modify_operate (0);
	}
	public void debug_position_UI_RX_minus_button_do(){
		debug_position_UI_modify_operate (1);
	}public void debug_position_UI_RY_add_button_do(){
		debug_position_UI_modify_operate (2);
	}
	public void debug_position_UI_RY_minus_button_do(){
		debug_position_UI_modify_operate (3);
	}public void debug_position_UI_RZ_add_button_do(){
		debug_position_UI_modify_operate (4);
	}
	public void debug_position_UI_RZ_minus_button_do(){
		debug_position_UI_modify_operate (5);
	}

	public void debug_position_UI_TX_add_button_do(){
		debug_position_UI_modify_operate (6);
	}
	public void debug_position_UI_TX_minus_button_do(){
		debug_position_UI_modify_operate (7);
	}public void debug_position_UI_TY_add_button_do(){
		debug_position_UI_modify_operate (8);
	}
	public void debug_position_UI_TY_minus_button_do(){
		debug_position_UI_modify_operate (9);
	}public void debug_position_UI_TZ_add_button_do(){
		debug_position_UI_modify_operate (10);
	}
	public void debug_position_UI_TZ_minus_button_do(){
		debug_position_UI_modify_operate (11);
	}

	public void debug_position_UI_SC_add_button_do(){
		debug_position_UI_modify_operate (12);
	}
	public void debug_position_UI_SC_minus_button_do(){
		debug_position_UI_modify_operate (13);
	}

	private void debug_position_UI_modify_operate(int switchModiMode){
		//different type of modify...
		float RotationValue=float.Parse(debug_position_UI_inputField_Get.GetComponent<InputField> ().text);
		// Codes 0-5 rotate by ±step degrees around the local X, Y and Z axes, 6-11 translate by
		// ±step along the local axes, and 12-13 add or subtract the step on all three scale axes.
		// Example: step 15 with code 3 calls Rotate(0, -15, 0).
		switch (switchModiMode) {
		case 0:
			planets_Get.GetComponent<Transform> ().Rotate (new Vector3 (RotationValue, 0, 0));
			break;
		case 1:
			planets_Get.GetComponent<Transform> ().Rotate (new Vector3 (-RotationValue, 0, 0));
			break;
		case 2:
			planets_Get.GetComponent<Transform> ().Rotate (new Vector3 (0,RotationValue, 0));
			break;
		case 3:
			planets_Get.GetComponent<Transform> ().Rotate (new Vector3 (0,-RotationValue, 0));
			break;
		case 4:
			planets_Get.GetComponent<Transform> ().Rotate (new Vector3 (0, 0,RotationValue));
			break;
		case 5:
			planets_Get.GetComponent<Transform> ().Rotate (new Vector3 (0, 0,-RotationValue));
			break;
			//------TX-----//
		case 6:
			planets_Get.GetComponent<Transform> ().Translate (new Vector3 (RotationValue, 0, 0));
			break;
		case 7:
			planets_Get.GetComponent<Transform> ().Translate (new Vector3 (-RotationValue, 0, 0));
			break;
		case 8:
			planets_Get.GetComponent<Transform> ().Translate (new Vector3 (0,RotationValue, 0));
			break;
		case 9:
			planets_Get.GetComponent<Transform> ().Translate (new Vector3 (0,-RotationValue, 0));
			break;
		case 10:
			planets_Get.GetComponent<Transform> ().Translate (new Vector3 (0, 0,RotationValue));
			break;
		case 11:
			planets_Get.GetComponent<Transform> ().Translate (new Vector3 (0, 0,-RotationValue));
			break;
			//-----scale----//
		case 12:
			// Scale changes by addition, not multiplication: from (1,1,1) with step 0.5, code 13
			// gives (0.5,0.5,0.5), a second press gives (0,0,0), and a third goes negative.
			planets_Get.GetComponent<Transform> ().localScale += new Vector3 (RotationValue, RotationValue, RotationValue);
			break;
		case 13:
			planets_Get.GetComponent<Transform> ().localScale -= new Vector3 (RotationValue, RotationValue, RotationValue);
			break;		
		}
		// Position is in world space, rotation prints the raw quaternion components x, y, z and w
		// rather than angles, and scale is local.
		debug_position_UI_displayResult_text_Get.text=
			platform_judge+
			" tx="+planets_Get.GetComponent<Transform> ().position.x+
			" ty="+planets_Get.GetComponent<Transform> ().position.y+
			" tz="+planets_Get.GetComponent<Transform> ().position.z+
			" rx="+planets_Get.GetComponent<Transform> ().rotation.x+
			" ry="+planets_Get.GetComponent<Transform> ().rotation.y+
			" rz="+planets_Get.GetComponent<Transform> ().rotation.z+
			" rw="+planets_Get.GetComponent<Transform> ().rotation.w+
			" sx="+planets_Get.GetComponent<Transform> ().localScale.x+
			" sy="+planets_Get.GetComponent<Transform> ().localScale.y+
			" sz="+planets_Get.GetComponent<Transform> ().localScale.z;
	}

	//debug_UI_slider control...
	public void debug_position_UI_ballalpha_sliderValue_changed(){
		// Called on each slider change, so the debug planet's transparency follows the slider
		// live.
		planets_debug_Get.GetComponent<MeshRenderer>().material.SetFloat("_AlphaGain", debug_position_UI_ballalpha_slider_Get.value);
	}
}
