/*
 * Turns a token error JSON body into its error and error_description strings.
 */
using UnityEngine;

public class UserGetTokenWrongJsonClass {

	public string error;
	public string error_description;


	public static UserGetTokenWrongJsonClass getTokenWrongJson(string jsonString){
		return JsonUtility.FromJson<UserGetTokenWrongJsonClass>(jsonString);
	}
}
