/*
 * Stores a refresh_token and converts it to and from JSON with JsonUtility.
 */
using UnityEngine;

public class UserLocalConfigureJsonClass {
	public string refresh_token;

	public string saveToJson(){
		return JsonUtility.ToJson (this);
	}

	public static UserLocalConfigureJsonClass getConfigureJson(string jsonString){
		return JsonUtility.FromJson<UserLocalConfigureJsonClass>(jsonString);
	}
}
