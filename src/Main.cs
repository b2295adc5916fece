/*
 * Sets a 60 fps target, starts BuglyAgent with the device id as user id, configures EasyTouch UI
 * detection, then shows the loading page.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	void Awake()
	{
		Application.targetFrameRate = 60;
	}

	void Start()
	{
		initSDKs();

		HedgehogTeam.EasyTouch.EasyTouch.SetUICompatibily(false);
		HedgehogTeam.EasyTouch.EasyTouch.SetEnableUIDetection(true);

		TTUIPage.ShowPage<UILoading>();
	}

	public GameObject gameCamera;

	void initSDKs()
	{
		BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
		BuglyAgent.SetUserId(DeviceIDManager.GetDeviceID());
	}
}
