/*
 * Handles gesture callbacks that spin and scale this object and double-tap back to its starting
 * pose. Start records the initial scale and rotation, which both the scale limits and ResetToInit
 * depend on.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class TouchHandle : MonoBehaviour {
	public float MinScaleRate = 0.5f;
	public float MaxScaleRate = 10f;
	private Vector3 initScale;
	public GameObject Camera;
	private Quaternion initRotate;

	// Use this for initialization
	void Start () {
		initScale = transform.localScale;

		initRotate = transform.localRotation;
	}
	
	// Update is called once per frame
	void Update () {

	}

	float Rate{
		get{
			// Normalises input to a 320-pixel-wide screen: factor 1 at 320 pixels, 0.5 at 640.
			return 320.0f / Screen.width;
		}
	}

	//滑动（旋转）
	public void OnSwipe(Gesture gesture)
	{
		Camera camera = gesture.pickedCamera;
		Vector2 start = (gesture.position - gesture.deltaPosition);
		Vector2 end = (gesture.position);
		Vector3 rpos = start;
		Vector3 rpos1 = end;
		Vector3 pos = camera.ScreenToWorldPoint(new Vector3(rpos.x, rpos.y, 1));
		Vector3 pos1 = camera.ScreenToWorldPoint(new Vector3(rpos1.x, rpos1.y, 1));
		Vector3 pos2 = pos1 - pos;
		// The cross of the drag (in world units at depth 1) and the view direction is
		// perpendicular to both; scaled by 500, it is passed to Rotate as Euler angles.
		Vector3 axis = Vector3.Cross(pos2, camera.transform.forward) * 500;
		transform.Rotate(axis, Space.World);
	}

	//缩放
	public void OnScale(Gesture gesture)
	{
		// Growth is proportional to pinch delta, frame time, screen factor and initial scale, so
		// larger objects scale faster.
		float move = gesture.deltaPinch * Time.deltaTime * Rate * initScale.x;
		float scale = transform.localScale.x + move;
		// Clamped between MinScaleRate and MaxScaleRate times the initial x; an initial 2 gives 1
		// to 20, applied uniformly.
		scale = Mathf.Max(scale, initScale.x * MinScaleRate);
		scale = Mathf.Min(scale, initScale.x * MaxScaleRate);
		transform.localScale = new Vector3(scale, scale, scale);
	}

	//双击
	public void OnDoubleTap(Gesture gesture)
	{
		ResetToInit();
	}
	
	public void ResetToInit()
	{
		transform.localScale = initScale;
		transform.localRotation = initRotate;
	}
}
