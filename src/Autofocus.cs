using UnityEngine;


/// <summary>
/// 摄像头自动对焦
/// </summary>
public class Autofocus : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
	}
	
    private int frameCnt = 0;
	// Update is called once per frame
	void Update () {

        frameCnt++;
        // The counter resets only after passing 30, so focus is re-applied every 31 frames.
        if (frameCnt > 30)
        {
            frameCnt = 0;
            Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
	}
}
