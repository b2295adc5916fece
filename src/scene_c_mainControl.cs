/*
 * Drives the main UI panels for planet selection, scanning, sign-in, sign-up, password reset and
 * point-info pages. Start resolves the platform, hides most panels, sets the first Animator values
 * and creates one WebViewObject that is reused. Update clears the sign-in and sign-up warnings
 * once the user refocuses an input. It also toggles the main menu on a right click for computers
 * or a third touch for mobiles. The public methods show and hide panels or set Animator integers.
 * Credentials go to User_manager_control, and results come back through the GetSigninResult and
 * GetRegisterResult methods.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#pragma warning disable 0219, 0414

public class scene_c_mainControl : MonoBehaviour {

    public GameObject currentUserAuthorizedTokenInformation_Get;

    //planetsPointInfo UI
    public GameObject track_do_script_Get;
    public GameObject scene_e_clickPoint_getPointInfo_script_Get;
    public GameObject GetCurrentLanguageForScene_c;
    //button ctf===
    public GameObject scene_b_scanimage_goback_bg_image_Get;
    public GameObject scene_b_logo_a_text_help_bg_image_Get;

    public GameObject scene_b_logo_a_text_help_bg_image_imagear_Get;

    public GameObject scene_c_mainmenu_bg_image_Get;
    //=============================

    //scene_c_liangying
    public GameObject scene_c_liangying_bg_image_Get;
    public GameObject scene_c_liangying_printUse_display_bg_image_Get;
    public GameObject scene_c_liangying_warning_bg_image_Get;

    //=============================

    public GameObject scene_f_planetsmanager_bg_image_Get;
    public GameObject scene_f_planetsmanager_warning_bg_image_Get;
    public GameObject scene_c_choose_haveball_not_bg_image_Get;

    //===============================
    public GameObject scene_e_bg_image_Get;
    public GameObject scene_e_bottom_share_bg_image_Get;
    public GameObject scene_e_bottom_contentmessage_bg_image_Get;
    public GameObject scene_e_bottom_contentmessage_okbutton_inputField_Get;
    public GameObject scene_e_unCombine_bg_image_Get;
    /// <summary>
    /// Set false when a point URL is preloaded and when the back button runs. Set true by
    /// openuniwebview and by uniWebViewModuleClose.
    /// </summary>
    public bool scene_e_pointInfo_uniWebViewOpen = false;

    //=====================================
    public GameObject scene_d_signin_bg_image_Get ;
    public GameObject scene_d_signin_username_inputFieldText_Get;
    public GameObject scene_d_signin_userpassword_inputFieldText_Get;
    public GameObject scene_d_signin_warning_bg_image_Get;
    /// <summary>
    /// Armed by a failed sign-in. Update then clears the warning animation the first time either
    /// sign-in field gains focus, and disarms it.
    /// </summary>
    private bool scene_d_signin_afreshsignin = false;

    public GameObject scene_d_signup_wrongname_bg_image_Get;
    public GameObject scene_d_signup_successful_bg_image_Get;
    /// <summary>
    /// Armed by a failed sign-up. It works like the sign-in flag, but clears the wrong-name
    /// animation.
    /// </summary>
    private bool scene_d_signup_afreshsignup = false;

    public GameObject scene_d_forgotPassword_bg_image_Get;
    public GameObject scene_d_signin_forgotPassword_inputFieldText_Get;
    public GameObject scene_d_forgotPassword_sendEmail_image_button_Get;
    public GameObject scene_d_forgotPassword_sendEmailInfo_image_Get;

    private GameObject webViewUseOBJ;//WebViewObject
    private WebViewObject webViewObject;

    /// <summary>
    /// After Start this is "computer" for WIN or OSX and "mobile" for ANDROID or IOS. Any other
    /// value stays as read, and then neither menu gesture in Update matches.
    /// </summary>
    private string platformJudge;

    /// <summary>
    /// Chooses what the menu gesture does. While true it toggles the menu; while false it opens the
    /// sign-in panel.
    /// </summary>
    private bool currentUserAuthorized = true;
    /// <summary>
    /// Holds only -1 or 1 and is flipped by multiplying by -1. It starts at -1, so the first toggle
    /// sends 1 to the menu Animator.
    /// </summary>
    private int scene_c_mainmenu_state = -1;

    private string planetsPointInfoUrl = "";
    // Use this for initialization
    void Start () {
        // Reads the platform name from a currentPlatformJudge component that must sit on this same
        // GameObject.
        platformJudge = this.gameObject.GetComponent<currentPlatformJudge>().currentPlatformGet;
        if (platformJudge == "WIN" || platformJudge == "OSX") {
            platformJudge = "computer";
        }
        if (platformJudge == "ANDROID" || platformJudge == "IOS") {
            platformJudge = "mobile";
        }

        scene_b_scanimage_goback_bg_image_Get.SetActive(false);
        scene_b_logo_a_text_help_bg_image_Get.SetActive(false);

        scene_b_logo_a_text_help_bg_image_imagear_Get.SetActive(false);
        //========================

        scene_c_liangying_bg_image_Get.SetActive(false);
        scene_c_liangying_printUse_display_bg_image_Get.SetActive(false);
        scene_c_liangying_warning_bg_image_Get.SetActive(false);
        scene_e_unCombine_bg_image_Get.SetActive(false);

        scene_d_signin_bg_image_Get.SetActive(false);
        scene_d_signin_warning_bg_image_Get.SetActive(false);
        scene_d_signup_successful_bg_image_Get.SetActive(false);

        scene_d_forgotPassword_bg_image_Get.SetActive(false);
        scene_d_forgotPassword_sendEmail_image_button_Get.SetActive(false);
        scene_d_forgotPassword_sendEmailInfo_image_Get.SetActive(false);



        // Sets the planets manager Animator to 1 and then hides its object.
        // scene_f_planetsmanager_On later writes the same value 1.
        scene_f_planetsmanager_bg_image_Get.GetComponent<Animator>().SetInteger("scene_f_planetsmanager_bg_judge", 1);
        scene_f_planetsmanager_bg_image_Get.SetActive(false);
        scene_f_planetsmanager_warning_bg_image_Get.SetActive(false);
        // The planet chooser is the only panel left active at start.
        scene_c_choose_haveball_not_bg_image_Get.SetActive(true);

        //===
        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        webViewObject.Init(null, false, "", null, null, true);
        // Leaves a bottom margin of one twelfth of the screen height using integer division; a
        // height of 2560 gives 213 pixels.
        webViewObject.SetMargins(0,0,0, Screen.height / 12);

        //===
        scene_c_mainmenu_bg_image_Get.GetComponent<Animator>().SetInteger("scene_c_menu_bg_image_judge", scene_c_mainmenu_state);

    }

    // Update is called once per frame
    void Update () {

        // Sign-in and sign-up read the same two fields, so focusing either one counts as the user
        // starting again.
        if(scene_d_signin_afreshsignin){
            if(scene_d_signin_username_inputFieldText_Get.GetComponent<InputField>().isFocused || scene_d_signin_userpassword_inputFieldText_Get.GetComponent<InputField>().isFocused){
                scene_d_signin_warning_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signin_warning_bg_judge", 0);
                scene_d_signin_afreshsignin = false;
            }
        }

        // Uses the sign-in fields because scene_d_signin_signupbutton_do reads its username and
        // password from them.
        if (scene_d_signup_afreshsignup) {
            if (scene_d_signin_username_inputFieldText_Get.GetComponent<InputField>().isFocused || scene_d_signin_userpassword_inputFieldText_Get.GetComponent<InputField>().isFocused) {
                scene_d_signup_wrongname_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signup_wrongname_bg_image_judge", 0);
                scene_d_signup_afreshsignup = false;
            }
        }


        // Mouse button 1 is the right button. GetMouseButtonDown fires only on the frame it is
        // pressed.
        if (platformJudge == "computer" && Input.GetMouseButtonDown(1)) {
            user_MainMenuOnOff();
        }

        // Fires only on the frame a third finger lands while exactly three touches are down; with
        // more or fewer touches nothing happens.
        if (platformJudge == "mobile" && Input.touchCount == 3 && Input.GetTouch(2).phase == TouchPhase.Began) {
            user_MainMenuOnOff();
        }

    }


    public void user_MainMenuOnOff() {
        if (currentUserAuthorized) {//判断当前用户是否有权限显示打开主菜单
            // Example: -1 becomes 1 on one call and 1 becomes -1 on the next.
            scene_c_mainmenu_state *= -1;
            scene_c_mainmenu_bg_image_Get.GetComponent<Animator>().SetInteger("scene_c_menu_bg_image_judge", scene_c_mainmenu_state);
        } else {
            // An unauthorized user gets the sign-in panel instead, and the menu state is left
            // unchanged.
            scene_d_signin_bg_image_Get.SetActive(true);
        }
    }

   /// <summary>
   /// The manager panel is driven only by its Animator integer: 1 here and 0 in
   /// scene_f_planetsmanager_off. Its active flag is never changed in these methods.
   /// </summary>
   public void scene_f_planetsmanager_On() {
        scene_f_planetsmanager_bg_image_Get.GetComponent<Animator>().SetInteger("scene_f_planetsmanager_bg_judge", 1);
    }

    public void scene_f_planetsmanager_off() {
        scene_f_planetsmanager_bg_image_Get.GetComponent<Animator>().SetInteger("scene_f_planetsmanager_bg_judge", 0);
    }

    /// <summary>
    /// The nine planet wrappers map to IDs 0 to 8 in order, so MOON is 3.
    /// </summary>
    public void scene_f_planetsInfo_MERCURY() {
        scene_f_planetsInfo_On(0);
    }

    public void scene_f_planetsInfo_VENUS() {
        scene_f_planetsInfo_On(1);
    }

    public void scene_f_planetsInfo_EARTH() {
        scene_f_planetsInfo_On(2);
    }

    public void scene_f_planetsInfo_MOON(){
        scene_f_planetsInfo_On(3);
    }

    public void scene_f_planetsInfo_MARS() {
        scene_f_planetsInfo_On(4);
    }

    public void scene_f_planetsInfo_JUPITER() {
        scene_f_planetsInfo_On(5);
    }

    public void scene_f_planetsInfo_SATURN() {
        scene_f_planetsInfo_On(6);
    }

    public void scene_f_planetsInfo_URANUS() {
        scene_f_planetsInfo_On(7);
    }

    public void scene_f_planetsInfo_NEPTUNE() {
        scene_f_planetsInfo_On(8);
    }

    /// <summary>
    /// ID 3 closes the planets manager. IDs 0 to 2 and 4 to 8 show the warning panel, and any other
    /// ID does nothing.
    /// </summary>
    public void scene_f_planetsInfo_On(int planetsInfo_ID) {
        switch (planetsInfo_ID) {
            case 0:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);
                break;
            case 1:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);
                break;
            case 2:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);

                break;
            case 3:
                scene_f_planetsmanager_off();
                break;
            case 4:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);
                break;
            case 5:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);
                break;
            case 6:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);
                break;
            case 7:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);
                break;
            case 8:
                scene_f_planetsmanager_warning_bg_image_Get.SetActive(true);
                break;
        }
    }

    public void scene_f_planetsmanager_warning_button_do(){
        // Hides the warning shown by scene_f_planetsInfo_On.
        scene_f_planetsmanager_warning_bg_image_Get.SetActive(false);
    }

    //menu按钮
    public void scene_c_menu_signout_button_do() {
        // Flips the menu like user_MainMenuOnOff, but without the authorization check.
        scene_c_mainmenu_state *= -1;
        scene_c_mainmenu_bg_image_Get.GetComponent<Animator>().SetInteger("scene_c_menu_bg_image_judge", scene_c_mainmenu_state);
    }
    //界面1--选择星球--选择按钮
    public void scene_c_choose_haveball_do() {
        // Swaps the planet chooser for the scan overlay.
        scene_c_choose_haveball_not_bg_image_Get.SetActive(false);
        scene_b_scanimage_goback_bg_image_Get.SetActive(true);
    }

    //扫描界面按钮haveimage
    public void scene_b_scaningimage_help_image_button_do() {
        // The help overlay and its imagear variant are separate objects. Each has its own pair of
        // show and hide methods below.
        scene_b_logo_a_text_help_bg_image_Get.SetActive(true);
    }

    public void scene_b_scaningimage_help_image_button_imagear_do() {
        scene_b_logo_a_text_help_bg_image_imagear_Get.SetActive(true);
    }

    public void scene_b_logo_a_text_help_goback_image_button_do() {
        scene_b_logo_a_text_help_bg_image_Get.SetActive(false);
    }

    public void scene_b_logo_a_text_help_goback_image_button_imagear_do() {
        scene_b_logo_a_text_help_bg_image_imagear_Get.SetActive(false);
    }

    //讲解界面=======================
    public void scene_c_choose_nothaveball_do() {
        // Opens the liangying panel in its base state, with the print view and warning hidden even
        // if they were left open.
        scene_c_liangying_bg_image_Get.SetActive(true);
        scene_c_liangying_printUse_display_bg_image_Get.SetActive(false);
        scene_c_liangying_warning_bg_image_Get.SetActive(false);
    }

    public void scene_c_liangying_mainphoto_image_button_do() {
        scene_c_liangying_printUse_display_bg_image_Get.SetActive(true);
        scene_c_liangying_warning_bg_image_Get.SetActive(false);
    }

    /// <summary>
    /// Closes the liangying panel and its sub-panels, then reaches the same state as
    /// scene_c_choose_haveball_do: chooser hidden, scan overlay shown.
    /// </summary>
    public void scene_c_liangying_toimagear() {
        scene_c_liangying_bg_image_Get.SetActive(false);
        scene_c_liangying_printUse_display_bg_image_Get.SetActive(false);
        scene_c_liangying_warning_bg_image_Get.SetActive(false);
        scene_c_choose_haveball_not_bg_image_Get.SetActive(false);
        scene_b_scanimage_goback_bg_image_Get.SetActive(true);


    }

    public void scene_c_liangying_printUse_goback_image_button_do() {
        // Only the print view closes, and the liangying panel stays open.
        scene_c_liangying_printUse_display_bg_image_Get.SetActive(false);
    }

    /// <summary>
    /// Shows the warning panel first and logs the path. It then passes print_use.jpg from the
    /// StreamingAssets folder to IOSAlbumCamera.iosSaveImageToPhotosAlbum.
    /// </summary>
    public void scene_c_liangying_savephoto_image_button_d0() {

        scene_c_liangying_warning_bg_image_Get.SetActive(true);

        string path = Application.streamingAssetsPath + "/print_use.jpg";
        Debug.Log(path);
        IOSAlbumCamera.iosSaveImageToPhotosAlbum(path);
    }

    public void scene_c_liangying_goback_image_button_do() {
        // Hides only the outer panel. scene_c_choose_nothaveball_do resets the sub-panels the next
        // time it opens.
        scene_c_liangying_bg_image_Get.SetActive(false);
    }

    //一个按钮回到扫描界面
    public void scene_c_choose_haveball_goback_button_do() {
        
        
        // Goes back by reopening the planets manager through its Animator.
        scene_f_planetsmanager_On();
    }

    public void stopARbacktoChooseUI() {
        scene_c_choose_haveball_not_bg_image_Get.SetActive(true);
    }


    //=============================


    //scene_e调用 1---get clickpoint name
    public void scene_d_e_choose() {
        // First step for a tapped point: asks the planetsManager_Moon component to resolve the
        // clicked point's ID.
        scene_e_clickPoint_getPointInfo_script_Get.GetComponent<planetsManager_Moon>().GetTheClickPointID();
    }
    //scene_e调用 2---uniwebview打开
    public void scene_e_choose_open_pointInfo_uniWebViewModuleOpen(CurrentPlanetPointInfoClass currentTouchPlanetPointInfo) {
        // The URL is infoViewUrl plus "?access_token=" plus the token from planetsManager_Moon.
        // For example, /p/7 with token abc gives /p/7?access_token=abc.
        string tokenhead = scene_e_clickPoint_getPointInfo_script_Get.GetComponent<planetsManager_Moon>().getTokenHeadValue;
        planetsPointInfoUrl = currentTouchPlanetPointInfo.items.infoViewUrl + "?access_token=" + tokenhead;
        // Marks the view as not open and loads the page without changing visibility.
        // openuniwebview shows it later.
        scene_e_pointInfo_uniWebViewOpen = false;
        preLoadLocationDetails();
    }

    /// <summary>
    /// Loads into the single WebViewObject, so each call replaces the page loaded before.
    /// </summary>
    private void preLoadLocationDetails() {
        webViewObject.LoadURL(planetsPointInfoUrl);
    }

    public void openuniwebview() {
        // uniWebViewModuleOpen only makes the web view visible. The page shown is whatever
        // preLoadLocationDetails loaded last.
        uniWebViewModuleOpen(planetsPointInfoUrl);
        scene_e_pointInfo_uniWebViewOpen = true;
    }

    //============================================================
    //scene_e按钮1
    public void scene_e_backto_scene_b_button_do() {
        // Resets the background, share and message Animators to 0, so the overlays close as well
        // as the main panel.
        scene_e_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bg_image_judge",0);
        scene_e_bottom_share_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_share_bg_image_judge", 0);
        scene_e_bottom_contentmessage_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_contentmessage_bg_image_judge", 0);

        uniWebViewModuleClose();

        // uniWebViewModuleClose has just set the flag true, and this line leaves it false.
        scene_e_pointInfo_uniWebViewOpen = false;

    }

    //SCENE_D1按钮
    public void scene_e_bottom_share_image_button_do() {
        // Share and message panels are exclusive: opening one sets the other's Animator to 0.
        scene_e_bottom_share_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_share_bg_image_judge",1);
        scene_e_bottom_contentmessage_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_contentmessage_bg_image_judge", 0);
    }
    //scene_d2
    public void scene_e_bottom_contentmessage_image_button_do() {
        scene_e_bottom_share_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_share_bg_image_judge", 0);
        scene_e_bottom_contentmessage_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_contentmessage_bg_image_judge", 1);
    }

    public void scene_e_bottom_contentmessage_okbutton_do() {//清除输入框中信息
        // Only clears the message text; nothing here sends it.
        scene_e_bottom_contentmessage_okbutton_inputField_Get.GetComponent<InputField>().text = "";
    }

    //使得叠加层返回基础状态
    public void scene_e_bottom_basic_state() {
        scene_e_bottom_share_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_share_bg_image_judge", 0);
        scene_e_bottom_contentmessage_bg_image_Get.GetComponent<Animator>().SetInteger("scene_e_bottom_contentmessage_bg_image_judge", 0);
    }

    public void scene_e_unCombine_button_do() {
        // Shows and hides the uncombine panel through its active flag, not an Animator.
        scene_e_unCombine_bg_image_Get.SetActive(true);
    }

    public void scene_e_unCombine_false_image_button_do() {
        scene_e_unCombine_bg_image_Get.SetActive(false);
    }
    //=========================================




    //scene_d====================================
    //登录按钮
    public void scene_d_signin_signinbutton_do() {
        string username = scene_d_signin_username_inputFieldText_Get.GetComponent<InputField>().text;
        string userpassword = scene_d_signin_userpassword_inputFieldText_Get.GetComponent<InputField>().text;
        // Sends the typed credentials to User_manager_control. The result comes back through
        // GetSigninResultFromUsermanager.
        currentUserAuthorizedTokenInformation_Get.GetComponent<User_manager_control>().userSigninDo(username, userpassword);

        // Both warnings are cleared right after the request is passed on, so old warnings from
        // earlier attempts are gone.
        scene_d_signin_warning_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signin_warning_bg_judge", 0);
        scene_d_signup_wrongname_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signup_wrongname_bg_image_judge", 0);
    }

    public void GetSigninResultFromUsermanager(bool signinsuccessed) {
        // Hides the sign-up success panel whatever the result. The automatic sign-in after
        // registration ends here.
        scene_d_signup_successful_bg_image_Get.SetActive(false);

        if (signinsuccessed) {
            scene_d_signin_bg_image_Get.SetActive(false);
            // On success the panel closes and both fields are emptied.
            scene_d_signin_username_inputFieldText_Get.GetComponent<InputField>().text = "";
            scene_d_signin_userpassword_inputFieldText_Get.GetComponent<InputField>().text = "";
        } else {
            // The warning is activated first, so its Animator is running when the parameter is set
            // to 1.
            scene_d_signin_warning_bg_image_Get.SetActive(true);
            scene_d_signin_warning_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signin_warning_bg_judge", 1);
            // Arms the Update check that removes the warning once the user focuses a field again.
            scene_d_signin_afreshsignin = true;
        }
    }

    //注册按钮
    public void scene_d_signin_signupbutton_do() {
        string username = scene_d_signin_username_inputFieldText_Get.GetComponent<InputField>().text;
        string userpassword = scene_d_signin_userpassword_inputFieldText_Get.GetComponent<InputField>().text;
        // Sign-up reuses the sign-in username and password fields and sends them to
        // UserRegisterStart.
        currentUserAuthorizedTokenInformation_Get.GetComponent<User_manager_control>().UserRegisterStart(username, userpassword);
        scene_d_signin_warning_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signin_warning_bg_judge", 0);
        scene_d_signup_wrongname_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signup_wrongname_bg_image_judge", 0);
    }

    public void GetRegisterResultFromUsermanager(bool registersuccessed) {
        if (registersuccessed) {
            // Shows the success panel and then signs in with the same fields, which still hold the
            // values just registered. GetSigninResultFromUsermanager hides the panel again.
            scene_d_signup_successful_bg_image_Get.SetActive(true);

            //自动登录
            scene_d_signin_signinbutton_do();
        } else {
            // On failure the wrong-name animation plays, and Update clears it when a field is
            // focused again.
            scene_d_signup_wrongname_bg_image_Get.GetComponent<Animator>().SetInteger("scene_d_signup_wrongname_bg_image_judge", 1);
            scene_d_signup_afreshsignup = true;
        }

    }

    //忘记密码按钮 忘记密码界面出现
    public void scene_d_forgotPassword_UI_On() {
        scene_d_forgotPassword_bg_image_Get.SetActive(true);
        // The send button is shown again each time the panel opens, because sending hides it.
        scene_d_forgotPassword_sendEmail_image_button_Get.SetActive(true);
    }

    //信息界面出现
    public void scene_d_forgotPassword_sendEmailInfo_UI_On() {
        string useremail = scene_d_signin_forgotPassword_inputFieldText_Get.GetComponent<InputField>().text;
        // Sends the typed email to UserForgotPassword, then shows the info panel (activated before
        // its Animator is set to 1).
        currentUserAuthorizedTokenInformation_Get.GetComponent<User_manager_control>().UserForgotPassword(useremail);
        scene_d_forgotPassword_sendEmailInfo_image_Get.SetActive(true);
        scene_d_forgotPassword_sendEmailInfo_image_Get.GetComponent<Animator>().SetInteger("scene_d_forgotPassword_sendEmailInfo_image_judge",1);
        // Hiding the send button stops a second request until scene_d_forgotPassword_UI_On shows
        // it again.
        scene_d_forgotPassword_sendEmail_image_button_Get.SetActive(false);
    }

    //信息界面回复
    public void scene_d_forgotPassword_sendEmailInfo_UI_Off() {
        // Deactivates the info panel before setting its Animator to 0, then closes the reset panel
        // and empties the email field.
        scene_d_forgotPassword_sendEmailInfo_image_Get.SetActive(false);
        scene_d_forgotPassword_sendEmailInfo_image_Get.GetComponent<Animator>().SetInteger("scene_d_forgotPassword_sendEmailInfo_image_judge", 0);
        scene_d_forgotPassword_bg_image_Get.SetActive(false);

        scene_d_signin_forgotPassword_inputFieldText_Get.GetComponent<InputField>().text = "";

    }

    //==================
    //UNIWEBVIEW调用======================================
    public void uniWebViewModuleOpen(string excuteUniWebViewUrl) {
        // Shows the shared web view with whatever page it last loaded.
        webViewObject.SetVisibility(true);
    }

    public void uniWebViewModuleClose() {
        // Sets the open flag to true, hides the view, then asks Unity to unload assets that are no
        // longer referenced.
        scene_e_pointInfo_uniWebViewOpen = true;
        webViewObject.SetVisibility(false);
        Resources.UnloadUnusedAssets();
    }

}
