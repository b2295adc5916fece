/*
 * Loads the localized strings from a JSON text asset on startup and writes the chosen language's
 * entries into the Text components of referenced scene objects. Awake parses the resource into a
 * shared Astro_LanguageControlClass and picks language index 1. Start then fills the labels, which
 * relies on Awake having run first. A toggle button handler flips the index between 0 and 1 and
 * refills the labels, so every array it reads must hold at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class Astro_LanguageControl_main : MonoBehaviour
{


	/// <summary>
	/// Index into every language array; it starts at 1 in Awake and only takes 0 or 1 through the
	/// toggle.
	/// </summary>
	public int CurrentLanguageChoose;
	/// <summary>
	/// Entry of the JSON's currentLanguageChoose array at the current index. It is public so other
	/// components can read which language is shown, and it is updated before the labels on each
	/// switch.
	/// </summary>
	public   string currentLanguageChooseValue=string.Empty;

	/// <summary>
	/// Parsed strings, filled once in Awake and only read afterwards.
	/// </summary>
	public Astro_LanguageControlClass Astro_LanguageControl_content;

    /// <summary>
    /// Each GameObject below that UILanguageConfigure writes to must carry a UnityEngine.UI.Text
    /// component, because GetComponent&lt;Text&gt;() is called on it and the result is assigned. It
    /// receives the string from the same-named array in the parsed content.
    /// </summary>
    public GameObject scene_b_tutoria_scanimage_text_languageSet;
    public GameObject scene_b_bottom_1_text_languageSet;
    public GameObject scene_b_bottom_2_text_languageSet;

    public GameObject scene_c_mainmenu_planets_text_languageSet;
    public GameObject scene_c_mainmenu_message_text_languageSet;
    public GameObject scene_c_mainmenu_set_text_languageSet;
    public GameObject scene_c_mainmenu_signout_text_languageSet;

    public GameObject scene_f_planetsmanager_title_text_languageSet;
    public GameObject scene_f_planetsmanager_mercury_text_languageSet;
    public GameObject scene_f_planetsmanager_venus_text_languageSet;
    public GameObject scene_f_planetsmanager_earth_text_languageSet;
    public GameObject scene_f_planetsmanager_moon_text_languageSet;
    public GameObject scene_f_planetsmanager_mars_text_languageSet;
    public GameObject scene_f_planetsmanager_jupiter_text_languageSet;
    public GameObject scene_f_planetsmanager_saturn_text_languageSet;
    public GameObject scene_f_planetsmanager_uranus_text_languageSet;
    public GameObject scene_f_planetsmanager_neptune_text_languageSet;

    public GameObject scene_d_signin_signinbutton_text_languageSet;
    public GameObject scene_d_signin_signupbutton_text_languageSet;
    public GameObject scene_d_signin_agree_text_languageSet;
    public GameObject scene_d_signin_forgotpassword_text_languageSet;
    public GameObject scene_d_signup_wrongname_bg_text_languageSet;
    public GameObject scene_d_signup_successful_bg_text_languageSet;
    public GameObject scene_d_signin_warning_text_languageSet;
    public GameObject scene_d_signin_forgotPassword_title_text_languageSet;
    public GameObject scene_d_signin_forgotPassword_inputField_languageSet;
    public GameObject scene_d_forgotPassword_sednEmailInfo_a_text_languageSet;
    public GameObject scene_d_forgotPassword_sednEmailInfo_OK_text_languageSet;

    public GameObject scene_e_bottom_share_title_text_languageSet;
    public GameObject scene_e_bottom_contentmessage_okbutton_text_languageSet;
    public GameObject scene_e_bottom_contentmessage_inputField_languageSet;
    public GameObject scene_b_internetCheckWarning_text_languageSet;

    /// <summary>
    /// Raw JSON text, used only between loading and parsing in Awake.
    /// </summary>
    private string LanguageConfigureContent = string.Empty;


	void Awake(){
		CurrentLanguageChoose=1;

		// Resources.Load returns null when no asset exists at this path under a Resources folder,
		// and reading text then throws, leaving the content unset. The asset must also be a
		// TextAsset for the cast to succeed.
		LanguageConfigureContent=((TextAsset)Resources.Load("local_configure/Astro_Language_configure_Json")).text;
		 Astro_LanguageControl_content = Astro_LanguageControlClass.GetLanguageContentJson (LanguageConfigureContent);
		// Reads index 1 of the language list, so the JSON array already needs at least two entries
		// at this point.
		currentLanguageChooseValue=Astro_LanguageControl_content.currentLanguageChoose[CurrentLanguageChoose];
	}

	void Start(){
		// Runs after this object's Awake, so the parsed content is available when the labels are
		// first filled.
		UILanguageConfigure (CurrentLanguageChoose);
	}

	void Update(){
	}

	public void currentLanguageChooseButtonDo(){
		// Alternates between the two languages: index 1 becomes (1+1)%2 = 0 and index 0 becomes
		// (0+1)%2 = 1. A third language entry in the JSON is never reached.
		CurrentLanguageChoose = (CurrentLanguageChoose + 1) % 2;
		currentLanguageChooseValue=Astro_LanguageControl_content.currentLanguageChoose[CurrentLanguageChoose];
		// Refreshes the labels immediately, so the switch shows without reloading the scene.
		UILanguageConfigure (CurrentLanguageChoose);
	}


	/// <summary>
	/// Copies one string per label from the matching array at the given index. An index past an
	/// array's end throws IndexOutOfRangeException, and because the assignments run in order, every
	/// label after that one keeps its old text.
	/// </summary>
	private void UILanguageConfigure(int currentLanguageChoose){
		scene_b_tutoria_scanimage_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_b_tutoria_scanimage_text_languageSet [currentLanguageChoose];
		scene_b_bottom_1_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_b_bottom_1_text_languageSet [currentLanguageChoose];
		scene_b_bottom_2_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_b_bottom_2_text_languageSet [currentLanguageChoose];

		scene_c_mainmenu_planets_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_c_mainmenu_planets_text_languageSet [currentLanguageChoose];
		scene_c_mainmenu_message_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_c_mainmenu_message_text_languageSet [currentLanguageChoose];
		scene_c_mainmenu_set_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_c_mainmenu_set_text_languageSet [currentLanguageChoose];
		scene_c_mainmenu_signout_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_c_mainmenu_signout_text_languageSet [currentLanguageChoose];

		scene_f_planetsmanager_title_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_title_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_mercury_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_mercury_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_venus_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_venus_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_earth_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_earth_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_moon_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_moon_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_mars_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_mars_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_jupiter_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_jupiter_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_saturn_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_saturn_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_uranus_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_uranus_text_languageSet [currentLanguageChoose];
		scene_f_planetsmanager_neptune_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_f_planetsmanager_neptune_text_languageSet [currentLanguageChoose];

		scene_d_signin_signinbutton_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signin_signinbutton_text_languageSet [currentLanguageChoose];
		scene_d_signin_signupbutton_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signin_signupbutton_text_languageSet [currentLanguageChoose];
		scene_d_signin_agree_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signin_agree_text_languageSet [currentLanguageChoose];
		scene_d_signin_forgotpassword_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signin_forgotpassword_text_languageSet [currentLanguageChoose];
		scene_d_signup_wrongname_bg_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signup_wrongname_bg_text_languageSet [currentLanguageChoose];
		scene_d_signup_successful_bg_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signup_successful_bg_text_languageSet [currentLanguageChoose];
		scene_d_signin_warning_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signin_warning_text_languageSet [currentLanguageChoose];
		scene_d_signin_forgotPassword_title_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_signin_forgotPassword_title_text_languageSet [currentLanguageChoose];
		scene_d_forgotPassword_sednEmailInfo_a_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_forgotPassword_sednEmailInfo_a_text_languageSet [currentLanguageChoose];
		scene_d_forgotPassword_sednEmailInfo_OK_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_d_forgotPassword_sednEmailInfo_OK_text_languageSet [currentLanguageChoose];

		scene_e_bottom_share_title_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_e_bottom_share_title_text_languageSet [currentLanguageChoose];
		scene_e_bottom_contentmessage_okbutton_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_e_bottom_contentmessage_okbutton_text_languageSet [currentLanguageChoose];
		// The internet warning label belongs to the scene_b group in the JSON but is set last
		// here. The order only matters for where an exception would stop the sequence.
		scene_b_internetCheckWarning_text_languageSet.GetComponent<Text> ().text = Astro_LanguageControl_content.scene_b_internetCheckWarning_text_languageSet [currentLanguageChoose];



	}



}
