/*
 * Drives the planet held by PlanetManager from EasyTouch gestures. A one-finger touch that starts
 * on the planet arms dragging, and each moving frame sets an axis and speed that Update turns into
 * rotation. A pinch rescales within bounds taken from the image-marker defaults. Reset snapshots
 * the current pose, and Update then lerps scale and rotation back to defaults. While the location
 * view is open, tracked through LocationManager events, rotation, pinch and reset are suppressed.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class TouchPlanet : MonoBehaviour {
	public int Speed = 90;
	public LayerMask Layer;
	public LayerMask ARGUI_Layer;
	private Vector3 rotAxis;
	private bool doRot;
	private float deltaSpeed;
	private float distance; //物体到ar相机的距离
	private Quaternion originRotation;
	private float currentRotationT;
	private bool isReset;
	private bool isPinch;
	private Vector3 originScale;
	private bool isLocationOpen;
	private float resetT;

	/// <summary>
	/// Pickable layer active before enabling, put back by removeEasyTouch.
	/// </summary>
	private LayerMask lastLayer;

	void Start(){
		LocationManager.Default.OnViewShow += delegate {
			isLocationOpen = true;
		};

		LocationManager.Default.OnViewHide += delegate {
			isLocationOpen = false;
		};
	}

	void Update(){
		updateReset ();
		updateRotation ();
	}

	void updateResetScale(){
		if (isLocationOpen) {
			return;
		}
		// At 10 per second, resetT reaches 1 after about 0.1 s, roughly six frames at 60 fps.
		resetT += 10 * Time.deltaTime;
		Vector3 targetScale = DordeZo.Services.EntityService.Default.CurrentEntity.Value.OriginScale;
		// Clamping to 1 makes the last lerp land exactly on the target and ends the reset.
		if (resetT >= 1) {
			isReset = false;
			resetT = 1f;
		}
		Vector3 s = Vector3.Lerp (originScale, targetScale, resetT);
		PlanetManager.Default.SetScale (s);
	}		
	void updateResetRotation(){
		if (isLocationOpen) {
			return;
		}
		currentRotationT += 10 * Time.deltaTime; 

		var targetRotation = DordeZo.Model.EntityDefaultOptions.ImageMarkerOption.Rotation;
		// Converts the stored default rotation into a Unity quaternion.
		Quaternion quat = new Quaternion(targetRotation.X, targetRotation.Y, targetRotation.Z, targetRotation.W);

		if (currentRotationT >= 1) {
			currentRotationT = 1;
			isReset = false;
		}
		Quaternion q = Quaternion.Lerp (originRotation, quat, currentRotationT);
		PlanetManager.Default.SetRoation (q);
	}
	//复位
	void updateReset(){
		// Scale and rotation progress at the same rate from 0, so they finish on the same frame.
		if (isReset == false) {
			return;
		}
		updateResetScale ();
		updateResetRotation ();
	}

	#region 手势
	void OnEnable () {
		setupEasyTouch ();
	}

	void OnDisable () {
		removeEasyTouch ();
	}


	void setupEasyTouch(){
		// Saving the current pickable layer lets OnDisable restore it.
		this.lastLayer = EasyTouch.Get3DPickableLayer ();
		EasyTouch.SetEnablePinch (true);
		EasyTouch.Set3DPickableLayer(Layer);
		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
		EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
		EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
		EasyTouch.On_Pinch += EasyTouch_On_Pinch;
	}

	void removeEasyTouch(){
		EasyTouch.Set3DPickableLayer(lastLayer);
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
		EasyTouch.On_Pinch -= EasyTouch_On_Pinch;
	}

	bool touchStart;

	void EasyTouch_On_TouchStart (Gesture gesture)
	{
		if (isReset == true) {
			return;
		}
		if (gesture.touchCount > 1) {
			return;
		}
		if (isPinch == true) {
			return;
		}
		if (gesture.pickedObject != PlanetManager.Default.PlanetGameObject) {
			return;
		}
		// Only a single-finger touch on the planet, outside a pinch or reset, arms dragging.
		touchStart = true;
	}

	//滑动（旋转）
	void EasyTouch_On_TouchDown(Gesture gesture)
	{
		if (isLocationOpen) {
			return;
		}
		// Cleared every contact frame and set again only when the finger moved, so a finger held
		// still stops rotation.
		doRot = false;
		if (touchStart == false) {
			return;
		}
		if (gesture.touchCount > 1) {
			EasyTouch_On_TouchUp (gesture);
		} 
		Vector2 swipeVecter = gesture.swipeVector;
		if (swipeVecter == Vector2.zero) {
			return;
		}		
		var pickCamera = gesture.pickedCamera;
		var start = (gesture.position - gesture.deltaPosition);
		var end = (gesture.position);
		var rpos = start;
		var rpos1 = end;
		var pos = pickCamera.ScreenToWorldPoint(new Vector3(rpos.x, rpos.y, 1));
		var pos1 = pickCamera.ScreenToWorldPoint(new Vector3(rpos1.x, rpos1.y, 1));
		var pos2 = pos1 - pos;
		// The axis is perpendicular to both the drag and the camera's forward, so the planet turns
		// as if pushed along the drag.
		var axis = Vector3.Cross(pos2, pickCamera.transform.forward);
		rotAxis = axis;
		doRot = true;
		Vector3 viewStartPos = pickCamera.ScreenToViewportPoint(start);
		Vector3 viewEndPos = pickCamera.ScreenToViewportPoint(end);
		var dis = Vector2.Distance (viewStartPos, viewEndPos);
		// A drag across half the viewport gives 0.5 × 500 = 250.
		deltaSpeed = dis * 500;
		// Camera distance scales rotation speed in updateRotation.
		distance = Vector3.Distance (gesture.pickedObject.transform.position, pickCamera.transform.position);		
	}

	void EasyTouch_On_TouchUp(Gesture gesture)
	{
		// Any lift ends pinch mode, even when no drag was armed.
		isPinch = false;
		if (touchStart == false) {
			return;
		}
		touchStart = false;
		doRot = false;
	}
	void EasyTouch_On_Pinch(Gesture gesture)
	{
		if (isLocationOpen) {
			return;
		}
		if (isReset == true) {
			return;
		}
		isPinch = true;

		DordeZo.V3 sc = DordeZo.Model.EntityDefaultOptions.ImageMarkerOption.Scale;
		Vector3 s = new Vector3 (sc.X, sc.Y, sc.Z);

		// Bounds come from the marker's default scale rather than the current one.
		float move = gesture.deltaPinch * Time.deltaTime * Rate * s.x;
		float scale = transform.localScale.x + move;
		scale = Mathf.Max(scale, s.x * 0.5f);
		// Clamped to 0.5–30 times the default x; a default of 0.1 allows 0.05 to 3.
		scale = Mathf.Min(scale, s.x * 30f);
		PlanetManager.Default.SetScale (new Vector3(scale, scale, scale));
	}

	//旋转
	void updateRotation(){
		if (isReset) {
			return;
		}
		if (doRot == false) {
			return;
		}
		if (isLocationOpen) {
			return;
		}
		float scale = PlanetManager.Default.GetScale ().x;
		// Degrees per second grow with Speed, camera distance and drag speed and shrink as the
		// planet grows. At scale 0.05 the divisor is 1; at 0.1 the rotation halves.
		Quaternion quatY = Quaternion.AngleAxis(Speed * (this.distance * 0.001f) * deltaSpeed * Time.deltaTime*1.2f/(scale/0.05f) , this.rotAxis);
		PlanetManager.Default.AddRotation (quatY);
	}

	#endregion
	//复位
	public void Reset(){
		// Ignored while a reset is running or the location view is open.
		if (isReset) {
			return;
		}
		if (isLocationOpen) {
			return;
		}
		// Snapshotting the start pose lets the lerps run from wherever the planet is now.
		this.originScale = PlanetManager.Default.GetScale ();
		resetT = 0;
		this.originRotation = PlanetManager.Default.GetRotation ();
		this.currentRotationT = 0;
		this.isReset = true;
	}

	float Rate{
		get{
			return 320.0f / Screen.width;
		}
	}
}
