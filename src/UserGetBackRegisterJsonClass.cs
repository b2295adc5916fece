/*
 * Turns the register JSON reply into item, status and message strings using JsonUtility.
 */
using UnityEngine;

public class UserGetBackRegisterJsonClass {
	public string item;
	public string status;
	public string message;
	public static UserGetBackRegisterJsonClass getCurrentStateJson(string jsonString){
		return JsonUtility.FromJson<UserGetBackRegisterJsonClass>(jsonString);
	}
}
