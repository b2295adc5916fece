/*
 * Turns the moon about a given axis or about its starting up axis, and scales the roll sound
 * volume with each step. It also tracks one touch, which the state machine reads as TouchGesture.
 * A touch starts only while IsOnScene is true and CheckOnRotate, if set, allows it; later events
 * from other fingers are ignored. LateUpdate measures the real angular speed between frames for
 * RotationSpeed.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class NotebookPlanetRotation : MonoBehaviour {
	#region Delegates
	public delegate bool CheckDelegate();
	public delegate void EventDelegate();
	public delegate void RotateDelegate(float f);
	#endregion

	#region Properties
	public bool IsOnScene { get; set; }
	private bool CanTouch {
		get {
			if (CheckOnRotate == null) {
				return true;
			}

			return CheckOnRotate();
		}
	}

	public float RotationSpeed { get { return lastRotSpeed; } }
	public Gesture TouchGesture { get { return lastGesture; } }
	public Vector3 SourceUp { get { return sourceUp; } }
	#endregion

	#region Interface
	public void SelfRotation(float angle) {
		rotate(angle, sourceUp);
	}

	public void Rotate(float angle, Vector3 axis) {
		rotate(angle, axis);
	}
	#endregion

	#region Inspector
	public AudioSource moonSoundStart;
	public AudioSource moonSoundRoll;
	public AudioSource moonSoundSwitch;

	public Transform[] OutsideComponents;

	public EventDelegate TouchStateEvent;
	public RotateDelegate SpeedUpdateEvent;
	public CheckDelegate CheckOnRotate;
	public float rotSpeed = 100;
	public float rotDrag = 100;
	public float StartSoundDelay = 1;
	#endregion

	#region Data
	Quaternion lastRot = Quaternion.identity;
	float lastRotSpeed = 0;
	bool onTouch = false;
	Gesture lastGesture;
	private Vector3 sourceUp;
	public float ShowTimeMax = 2;
	public float ResetSpeed = 30;
	#endregion

	#region Unity Event
	void Awake()
	{
		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
		EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
		EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;

		// Captured once, so self rotation and reset use the up axis the object had when it woke.
		sourceUp = transform.up;

	}

	void LateUpdate()
	{
		Quaternion curRot = transform.rotation;
		float f = Quaternion.Angle(lastRot, curRot);
		// Frames with no rotation keep the last measured speed instead of dropping to zero.
		if (f == 0) {
			return;
		}

		// Degrees per second: 3 degrees in a 0.02 s frame gives 150.
		lastRotSpeed = f / Time.deltaTime;
		lastRot = curRot;
	}
	#endregion

	#region Unity Method
	public void PlayRollSound() {
		moonSoundRoll.Play();
	}

	public void StopRollSound() {
		moonSoundRoll.Stop();
	}
	#endregion

	#region Method
	void rotate(float angle, Vector3 axis) {
		Quaternion uq = Quaternion.AngleAxis(angle, axis);
		Quaternion tq = uq * transform.rotation;
		transform.rotation = tq;

		// update sound volume
		float v = Mathf.Abs(angle / 90);
		// v is the step as a fraction of 90 degrees, and Lerp clamps it at 1. The volume therefore
		// runs from 0.2 up to 6; a 4.5-degree step gives 2.45 × 0.2 = 0.49.
		float speed = Mathf.Lerp(1, 30, v);
		if (SpeedUpdateEvent != null) {
			SpeedUpdateEvent(speed);
		}

		moonSoundRoll.volume = speed * 0.2f;
	}
	#endregion

	#region Events
	void EasyTouch_On_TouchStart (Gesture gesture)
	{
		if (!IsOnScene) return;
		if (!CanTouch) return;
		lastGesture = gesture;
		onTouch = true;

		if (TouchStateEvent != null) {
			TouchStateEvent();
		}
	}

	void EasyTouch_On_TouchDown (Gesture gesture)
	{
		if (!IsOnScene) return;
		if (!CanTouch) return;

		if (!onTouch) return;
		// Only the finger that started the touch updates it.
		if (gesture.fingerIndex != lastGesture.fingerIndex) return;

		lastGesture = gesture;
	}
		
	void EasyTouch_On_TouchUp (Gesture gesture)
	{
		// Up skips the IsOnScene and CanTouch checks, so a started touch can always end.
		if (!onTouch) return;
		if (gesture.fingerIndex != lastGesture.fingerIndex) return;

		lastGesture = gesture;
		onTouch = false;
	}
	#endregion	


	#region Public
	public void OnFound()
	{
		moonSoundStart.PlayDelayed(StartSoundDelay);
	}

	public void OnLost()
	{
		moonSoundStart.Stop();

		StopRollSound();
	}
	#endregion

}
