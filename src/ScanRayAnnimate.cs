using UnityEngine;

/// <summary>
/// Moves the object vertically by Speed each frame and wraps it between Bottom and Top, which gives
/// a looping scan line.
/// </summary>
public class ScanRayAnnimate : MonoBehaviour {
    public float Top;

    public float Bottom;

    public float Speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
       Vector3 pos= gameObject.transform.localPosition;
       // Speed is per frame, not per second, so the sweep rate follows the frame rate; a negative
       // Speed runs downward and wraps to Top.
       float y= pos.y + Speed;
       if (y > Top)
       {
           y = Bottom;
       }
       else if (y < Bottom)
       { 
           y = Top;
       }
        gameObject.transform.localPosition =new Vector3(pos.x,y,pos.z);
	}
}
