/*
 * Turns the user-info JSON into sub, name, nickname, picture and locale strings using JsonUtility.
 */
using UnityEngine;

public class UserGetInformationJsonClass {
	public string sub;
	public string name;
	public string nickname;
	public string picture;
	public string locale;

	public static UserGetInformationJsonClass getInformationJson(string jsonString){
		return JsonUtility.FromJson<UserGetInformationJsonClass>(jsonString);
	}
}
