using UnityEngine;

public class currentPlatformJudge : MonoBehaviour {

	public string currentPlatformGet="osx";

	void Awake () {
#if UNITY_IPHONE || UNITY_IPAD
		currentPlatformGet="IOS";
#endif

#if UNITY_ANDROID
        currentPlatformGet="ANDROID";
#endif

#if UNITY_EDITOR_WIN || UNITY_STANDALONE_WIN
		currentPlatformGet="WIN";
#endif
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
