/*
 * Holds every localized UI string the app shows, parsed in one step from a JSON document whose
 * keys match these public field names. Each field is an array indexed by language, so one index
 * picks the same language across all fields. currentLanguageChoose holds the per-language value
 * that the controller exposes for the chosen index.
 */
using UnityEngine;

public class Astro_LanguageControlClass {
	/// <summary>
	/// Indexed the same way as every text array; the controller copies the entry at the chosen
	/// index into currentLanguageChooseValue.
	/// </summary>
	public string[] currentLanguageChoose;
	public string[] scene_b_tutoria_scanimage_text_languageSet;
	public string[] scene_b_bottom_1_text_languageSet;
	public string[] scene_b_bottom_2_text_languageSet;

	public string[] scene_c_mainmenu_planets_text_languageSet;
	public string[] scene_c_mainmenu_set_text_languageSet;
	public string[] scene_c_mainmenu_message_text_languageSet;
	public string[] scene_c_mainmenu_signout_text_languageSet;

	public string[] scene_f_planetsmanager_title_text_languageSet;
	public string[] scene_f_planetsmanager_mercury_text_languageSet;
	public string[] scene_f_planetsmanager_venus_text_languageSet;
	public string[] scene_f_planetsmanager_earth_text_languageSet;
	public string[] scene_f_planetsmanager_moon_text_languageSet;
	public string[] scene_f_planetsmanager_mars_text_languageSet;
	public string[] scene_f_planetsmanager_jupiter_text_languageSet;
	public string[] scene_f_planetsmanager_saturn_text_languageSet;
	public string[] scene_f_planetsmanager_uranus_text_languageSet;
	public string[] scene_f_planetsmanager_neptune_text_languageSet;

	public string[] scene_d_signin_userEmail_inputField_Placeholder_languageSet;
	public string[] scene_d_signin_userPassword_inputField_Placeholder_languageSet;
	public string[] scene_d_signin_signinbutton_text_languageSet;
	public string[] scene_d_signin_signupbutton_text_languageSet;
	public string[] scene_d_signin_agree_text_languageSet;
	public string[] scene_d_signin_forgotpassword_text_languageSet;

	public string[] scene_d_signup_wrongname_bg_text_languageSet;
	public string[] scene_d_signup_successful_bg_text_languageSet;
	public string[] scene_d_signin_warning_text_languageSet;
	public string[] scene_d_signin_forgotPassword_title_text_languageSet;
	public string[] scene_d_signin_forgotPassword_inputField_languageSet;
	public string[] scene_d_forgotPassword_sednEmailInfo_a_text_languageSet;
	public string[] scene_d_forgotPassword_sednEmailInfo_OK_text_languageSet;

	public string[] scene_e_bottom_share_title_text_languageSet;
	public string[] scene_e_bottom_contentmessage_okbutton_text_languageSet;
	public string[] scene_e_bottom_contentmessage_inputField_languageSet;
	public string[] scene_b_internetCheckWarning_text_languageSet;




	/*--------------透過Json parse的方式--------------*/
	public static Astro_LanguageControlClass GetLanguageContentJson(string jsonString){

		// JsonUtility fills public fields by exact name match, so renaming a field here or a key
		// in the JSON disconnects that string. The controller indexes the arrays with 0 and 1, so
		// each array it reads needs at least two entries.
		Astro_LanguageControlClass glc = JsonUtility.FromJson<Astro_LanguageControlClass>(jsonString);
		return glc;
	}

}
