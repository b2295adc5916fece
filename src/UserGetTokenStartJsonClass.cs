/*
 * Turns a token JSON reply into access and refresh tokens, token type and expires_in.
 */
using UnityEngine;

public class UserGetTokenStartJsonClass {
	public string access_token;
	public int expires_in;
	public string token_type;
	public string refresh_token;

	public static UserGetTokenStartJsonClass getTokenJson(string jsonString){
		return JsonUtility.FromJson<UserGetTokenStartJsonClass>(jsonString);
	}
}
