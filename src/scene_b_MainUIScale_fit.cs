/*
 * Fits the attached RectTransform to the current screen as a 1440 by 2560 layout, setting the
 * scale in Start and again every frame so that resizes and rotations are followed.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene_b_MainUIScale_fit : MonoBehaviour {

    private float getCurrentScreenWidth = 0;
    private float getCurrentScreenHeight = 0;
    // Use this for initialization
    void Start () {
        getCurrentScreenWidth = Screen.width;
        getCurrentScreenHeight = Screen.height;
        // Each axis is scaled on its own, so the aspect ratio is not kept: a 1080 by 1920 screen
        // gives 0.75 by 0.75, while 1440 by 1920 gives 1 by 0.75.
        this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(getCurrentScreenWidth / 1440, getCurrentScreenHeight / 2560, 1);
    }
	
	// Update is called once per frame
	void Update () {
        
        getCurrentScreenWidth = Screen.width;
        getCurrentScreenHeight = Screen.height;
        this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(getCurrentScreenWidth / 1440, getCurrentScreenHeight / 2560, 1);
    }
}
