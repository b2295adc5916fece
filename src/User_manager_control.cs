using UnityEngine;
using UnityEngine.UI;
using System;
using System.Net;
using System.IO;
using System.Collections;
using System.Collections.Specialized;

/// <summary>
/// Runs sign-in, token refresh, user info, registration and password reset. WebClient callbacks
/// only set flags, and Update acts on those flags on the main thread.
/// </summary>
public class User_manager_control : MonoBehaviour {
	//-------------variables for Judging this user have sign in or not--------------
	public bool currentUserAuthorized;
	//------------------------------------------------------------------------------


	//-------------------------------do Login-------------------------------

	//URI Get for server
	Uri UserGetTokenStartUri = new Uri ("https://identity-server.example/connect/token");
	Uri UserGetInformationUri = new Uri ("https://identity-server.example/connect/userinfo");

	//Whether get tokenFinished
	bool UserGetTokenFinished;

	//Get Token Json Class
	UserGetTokenStartJsonClass userGetTokenStartJsonClassInstance;
	UserGetTokenWrongJsonClass userGetTokenWrongJsonClassInstance;

	//Get Scene C mainControl
	public GameObject scene_c_UI_mainControl_Get;

	//Get Token State
	int currentGetTokenState; 

	//--------------------------------------------------------------------------



	//-------------------------------get user information-------------------------------
	bool UserGetInformationFinished;
	UserGetInformationJsonClass userGetInformationJsonClassInstance;
	//----------------------------------------------------------------------------------


	//-------------------------Read User Local Configure File-------------------------
	//judge user's local configure file is saved
	string userLocalConfigureFilePath;

	//For Local Configure File
	UserLocalConfigureJsonClass userLocalConfigureJsonClassInstance;
	string userLocalConfigureJsonClassToString;
	//------------------------------------------------------------------------------





	//-----------------------------------do Register-----------------------------
	//URI Get for server
	Uri UserRegisterUri = new Uri ("https://identity-server.example/api/user/register");

	//Whether Register Finished
	bool UserRegisterFinished;

	//Get Back Json Class
	UserGetBackRegisterJsonClass userGetBackRegisterJsonClassInstance;
	//-----------------------------------------------------------------------------




	//-----------------------------get app_access_token-----------------------------
	//get Object for app token
	public GameObject GetAppTokenGameObjectGet;
	string AppAccessTokenGet;

	//URI Get for server
	Uri UserForgetPasswordUri = new Uri ("https://identity-server.example/api/user/forgot_password/");

	//Get Back Json Class
	UserGetBackForgotPasswordJsonClass UserGetBackForgotPasswordJsonClassInstance;

	//------------------------------------------------------------------------------

	// Use this for initialization
	void Start () {
		//Define path
		userLocalConfigureFilePath = Application.persistentDataPath + "/UserLocalConfigure.json";

		//judge file
		userLocalConfigureFileJudge (userLocalConfigureFilePath);
		// Runs after the file check, so a refresh_token read from disk there is overwritten by
		// this fresh, empty instance.
		userLocalConfigureJsonClassInstance = new UserLocalConfigureJsonClass();
	}

	// Update is called once per frame
	void Update () {

		//if user login successed, save userLocalConfigure file
		if (UserGetTokenFinished) {
			// The new refresh_token is saved before user info is requested, so a later start can
			// sign in again without a password.
			userLocalConfigureJsonClassInstance.refresh_token = userGetTokenStartJsonClassInstance.refresh_token;
			userLocalConfigureJsonClassToString = userLocalConfigureJsonClassInstance.saveToJson ();
			createUserLocalConfigureFile ();

			// Cleared after one use, so each token response writes the file once.
			UserGetTokenFinished = false;
		}

		//if get user information finished, show and save user information 
		if (UserGetInformationFinished) {
			// Reset once user info arrives; the refresh token is already on disk by then.
			userLocalConfigureJsonClassInstance = new UserLocalConfigureJsonClass();
			//show and save user information 
			setUserInformationOnUI();

			//change global variables
			currentGetTokenState = 1;
			currentUserAuthorized = true;
			UserGetInformationFinished = false;
		}

		//judge get token state
		if (currentGetTokenState != 0) {
			//success 
			if (currentGetTokenState == 1) {
				// A success shows the signed-in result on scene C after a 2-second delay.
				StartCoroutine (getTokenSuccessWaitUIDisplay ());
			}

			//errror
			if (currentGetTokenState == 2) {
				scene_c_UI_mainControl_Get.GetComponent<scene_c_mainControl> ().GetSigninResultFromUsermanager (false);
			}
			// Reset every frame after handling, so each result is sent only once.
			currentGetTokenState = 0;
		}

		//judge get Register finished
		if (UserRegisterFinished) {
			// Only the string "400" counts as a failure; any other status, or none, is reported as
			// a success.
			if (userGetBackRegisterJsonClassInstance.status == "400") {
				scene_c_UI_mainControl_Get.GetComponent<scene_c_mainControl> ().GetRegisterResultFromUsermanager (false);
			} else {
				scene_c_UI_mainControl_Get.GetComponent<scene_c_mainControl> ().GetRegisterResultFromUsermanager (true);	
			}
			UserRegisterFinished = false;
		}
	}

	//------------------------------------coroutine for get token success delay for display------------------------------
	IEnumerator getTokenSuccessWaitUIDisplay() {
		yield return new WaitForSeconds(2);
		scene_c_UI_mainControl_Get.GetComponent<scene_c_mainControl> ().GetSigninResultFromUsermanager (true);			
	}
	//------------------------------coroutine end------------------------------------

	//judge user's local configure file is saved
	void userLocalConfigureFileJudge(string userLocalConfigureFilePath){
		// If a saved file exists, its refresh token is exchanged and the file deleted; a new file
		// is written only when the new token arrives.
		FileInfo fileInfo = new FileInfo (userLocalConfigureFilePath);

		if(fileInfo.Exists){
			//read file
			StreamReader userLocalConfigureFileReader = new StreamReader (userLocalConfigureFilePath);
			userLocalConfigureJsonClassInstance = UserLocalConfigureJsonClass.getConfigureJson (userLocalConfigureFileReader.ReadToEnd ());
			userLocalConfigureFileReader.Close ();
			userLocalConfigureFileReader.Dispose ();

			//delete file to refresh token
			File.Delete (userLocalConfigureFilePath);

			var values = new NameValueCollection
			{
				{ "grant_type", "refresh_token" }, 
				{ "client_id", "YOUR_CLIENT_ID" },
				{ "client_secret", "YOUR_CLIENT_SECRET" },
				{ "refresh_token", userLocalConfigureJsonClassInstance.refresh_token}

			};
			userSigninGetToken (values);
		}else{
			// Without a saved file, the user signs in through the UI.
			currentUserAuthorized = false;
		}
	}

	//-----------------------login-------------------------------
	public void userSigninDo(string username,string userpassword){
		//sent signin requirements To Deploy Server

		var values = new NameValueCollection
		{
			{ "grant_type", "password" }, 
			{ "scope", "openid profile offline_access api.public comments" },
			{ "client_id", "YOUR_CLIENT_ID" },
			{ "client_secret", "YOUR_CLIENT_SECRET" },
			{ "username", username},
			{ "password", userpassword}
		};
		userSigninGetToken (values);
	}

	private void userSigninGetToken(NameValueCollection GetTokenCaseNameValueCollection){
		//set begin getting token
		UserGetTokenFinished = false;

		//get access token
		WebClient UserGetTokenStartWebClient = new WebClient();
		// The completion handler is attached after the async call starts.
		UserGetTokenStartWebClient.UploadValuesAsync (UserGetTokenStartUri, "POST", GetTokenCaseNameValueCollection);

		//Call Backs
		UserGetTokenStartWebClient.UploadValuesCompleted += (s, e) => {
			if (e.Error != null) {
				//get wrong reason error.rsponseStream
				WebException webEx = e.Error as WebException;
				// Any error, including invalid_username_or_password in the error body, reports a
				// sign-in failure to the UI.
				if(webEx != null){
					WebResponse webResponse = webEx.Response;
					if(webResponse != null){
						Stream webResponseErrorStream = webResponse.GetResponseStream();
						if(webResponseErrorStream.CanRead){
							StreamReader sr = new StreamReader (webResponseErrorStream);
							string webResponseErrorStreamString = sr.ReadToEnd ();
							userGetTokenWrongJsonClassInstance = UserGetTokenWrongJsonClass.getTokenWrongJson (webResponseErrorStreamString);
							if (userGetTokenWrongJsonClassInstance.error_description == "invalid_username_or_password") {
								currentGetTokenState = 2;
							}
						}
					}
				}
				currentGetTokenState = 2;
				return;
			}
			//data saved!
			String result=System.Text.Encoding.UTF8.GetString(e.Result);
			// This runs on a WebClient callback, so only a flag is set here and Update does the
			// file and UI work.
			userGetTokenStartJsonClassInstance = UserGetTokenStartJsonClass.getTokenJson(result);

			//go to next step: get userinformation
			UserGetTokenFinished = true;

		};
	
	}

	private void pushGetTokenResultToSceneCGetSigninResultFromUsermanager(bool namepasswordcorrect){
		scene_c_UI_mainControl_Get.GetComponent<scene_c_mainControl> ().GetSigninResultFromUsermanager (namepasswordcorrect);
	}

	//save userlocalConfigure File
	private void createUserLocalConfigureFile(){
		//create user configure file
		FileInfo fileInfo = new FileInfo (userLocalConfigureFilePath);
		// CreateText overwrites any existing file, so only the latest refresh token is kept.
		StreamWriter userLocalConfigureFileWriter = fileInfo.CreateText ();

		//write refresh_token in userconfigure file
		userLocalConfigureFileWriter.WriteLine (userLocalConfigureJsonClassToString);
		userLocalConfigureFileWriter.Close ();
		userLocalConfigureFileWriter.Dispose ();

		//do the next step! get user information
		UserPostGetInformation(UserGetInformationUri,userGetTokenStartJsonClassInstance.access_token);
	}

	//get user information
	private void UserPostGetInformation(Uri UserPostGetInformationUri, string UserGet_access_token){
		UserGetInformationFinished = false;

		WebClient UserPostGetInformationWebClient = new WebClient();
		// Bearer access token from the token response; the user-info reply is requested in zh-CN.
		UserPostGetInformationWebClient.Headers.Add ("Authorization", "Bearer " + UserGet_access_token);
		UserPostGetInformationWebClient.Headers.Add ("Accept-Language", "zh-CN");
		UserPostGetInformationWebClient.DownloadStringAsync (UserPostGetInformationUri);

		//Call Backs
		UserPostGetInformationWebClient.DownloadStringCompleted += (s,e) => {
			if (e.Error!=null){
				// On failure the flag stays false, so the user is never marked authorized and
				// scene C gets no sign-in result.
				return;
			}

			//data saved!
			String result= e.Result;
			userGetInformationJsonClassInstance = UserGetInformationJsonClass.getInformationJson(result);

			UserGetInformationFinished = true;
		};
	}

	//send AccessToken to scene C And then to APIManager
	public UserGetTokenStartJsonClass sendAccessTokenToSceneC(){
		//sendToscencC
		return userGetTokenStartJsonClassInstance;
	}
	//---------------------------------------------------------------





	//------------------------------signout------------------------------
	public void UserSignOutUserLocalConfigureFileDo(){
		// Removing the file means the next start falls back to password sign-in.
		File.Delete (userLocalConfigureFilePath);

		//change tracking state
		currentUserAuthorized = false;
	}
	//-------------------------------------------------------------------



	//------------------------------Register-----------------------------
	public void UserRegisterStart(string username,string userpassword){
		var values = new NameValueCollection
		{
			{ "email", username }, 
			{ "password", userpassword },
		};

		UserRegisterFinished = false;

		WebClient UserRegisterWebClient = new WebClient ();
		UserRegisterWebClient.UploadValuesAsync (UserRegisterUri, "POST", values);
		UserRegisterWebClient.UploadValuesCompleted += (s, e) => {
			if (e.Error!=null){
				// A failed request never sets the finished flag, so scene C gets no register
				// result.
				return;
			}

			string result = System.Text.Encoding.UTF8.GetString(e.Result);
			userGetBackRegisterJsonClassInstance = UserGetBackRegisterJsonClass.getCurrentStateJson(result);
			UserRegisterFinished = true;
		};
	}
	//-------------------------------------------------------------------

	//------------------------------Do Forgot Password-----------------------------
	public void UserForgotPassword(string forgotPasswordEmail){
		// The forgot-password endpoint expects an app token in the Apptoken header, not the user's
		// token.
		AppAccessTokenGet = GetAppTokenGameObjectGet.GetComponent<planetsManager_Moon> ().getAppAccessToken();

		WebClient UserForgetPasswordClient = new WebClient ();
		UserForgetPasswordClient.Headers.Add ("Apptoken", AppAccessTokenGet);
		var values = new NameValueCollection
		{
			{ "email", forgotPasswordEmail }, 
		};

		UserForgetPasswordClient.UploadValuesAsync (UserForgetPasswordUri, "POST", values);
		UserForgetPasswordClient.UploadValuesCompleted += (s, e) => {
			if (e.Error!=null){
				return;
			}

			string result = System.Text.Encoding.UTF8.GetString(e.Result);
			UserGetBackForgotPasswordJsonClassInstance = UserGetBackForgotPasswordJsonClass.getBackForgotPasswordStateJson(result);
			// Only status "200" is checked, and the result is only printed.
			if(UserGetBackForgotPasswordJsonClassInstance.status == "200"){
				print ("send");
			}

		};
	}
	//-----------------------------------------------------------------------------

	//------------------set user infomation on UI---------------------
	public GameObject UserNickName_setUI;
	private void setUserInformationOnUI(){
		UserNickName_setUI.GetComponent<Text> ().text = userGetInformationJsonClassInstance.nickname;
	}
	//---------------------------------------------------------------

}
