/*
 * Turns the forgot-password JSON reply into status and message strings using JsonUtility.
 */
using UnityEngine;

public class UserGetBackForgotPasswordJsonClass {
	public string status;
	public string message;
	public static UserGetBackForgotPasswordJsonClass getBackForgotPasswordStateJson(string jsonString){
		return JsonUtility.FromJson<UserGetBackForgotPasswordJsonClass>(jsonString);
	}
}
