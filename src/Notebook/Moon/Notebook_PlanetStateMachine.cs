/*
 * These states run on LunarNotebookManager.Default.Fsm and switch the scene between the moon view
 * and a location's terrain view. Several states advance themselves from Run by passing a fresh
 * state to ChangeState. The moon goes from Show to SlowDown to Idle. A touch hold ends in Roll or
 * Reset, Roll decays into Reset, and Reset ends in Idle. ModelShow and ModelHide swap the terrain
 * and notebook views. The states also set planet.IsOnScene, which the planet's touch-start and
 * touch-down handlers check before they accept input.
 */
using UnityEngine;

namespace Notebook.Moon {
	#region State - AllHide
	public class StateAllHide : DordeZo.FSM.StateBase {
		notebook_scene_animControl ctrl;
		NotebookPlanetRotation planet;
		public StateAllHide(notebook_scene_animControl ctrl, NotebookPlanetRotation planet) {
			this.ctrl = ctrl;
			this.planet = planet;
		}
		public override void Enter() {
			LunarNotebookManager.Default.HideLocationPoint();
			LunarNotebookManager.Default.CloseModelMaskUI();
			ctrl.notebook_scene_trackingLostDo();
			planet.OnLost();

			// With IsOnScene false, the planet ignores touch start and touch down, so no drag can
			// begin while tracking is lost.
			planet.IsOnScene = false;
		}
		public override void Exit() {
		}
		public override void Run() {
		}
	}
	#endregion

	#region State - ModelHide
	public class StateModelHide : DordeZo.FSM.StateBase {
		NotebookPlanetRotation planet;
		notebook_scene_animControl ctrl;
		public StateModelHide(NotebookPlanetRotation planet,notebook_scene_animControl ctrl) {
			this.planet = planet;
			this.ctrl = ctrl;
		}
		public override void Enter() {
			LunarNotebookManager.Default.CloseModelMaskUI();
			// Calling Stop before Play restarts the switch sound from its beginning, even if it is
			// still playing.
			planet.moonSoundSwitch.Stop();
			planet.moonSoundSwitch.Play();
			ctrl.notebook_scene_ToNotebookDo();

			planet.IsOnScene = true;

			// Null records that no location is selected while the notebook view is shown.
			LunarNotebookManager.Default.CurrentLocation = null;

		}
		public override void Exit() {
		}
		public override void Run() {
			// Run moves on to MoonReset on the first tick, so this state lasts one frame and the
			// moon is then turned upright.
			LunarNotebookManager.Default.Fsm.ChangeState(new StateMoonReset(planet));
		}
	}
	#endregion

	#region State - ModelIdle
	public class StateModelIdle : DordeZo.FSM.StateBase {
		public override void Enter() {
		}
		public override void Exit() {
		}
		public override void Run() {
		}
	}
	#endregion

	#region State - ModelShow
	public class StateModelShow : DordeZo.FSM.StateBase {
		NotebookPlanetRotation planet;
		notebook_scene_animControl ctrl;
		DordeZo.Model.LocationView location;
		bool reshow;
		public StateModelShow(NotebookPlanetRotation planet, notebook_scene_animControl ctrl, DordeZo.Model.LocationView location,bool reshow = false) 
		{
			this.planet = planet;
			this.ctrl = ctrl;
			this.location = location;
			this.reshow = reshow;
		}
		public override void Enter() 
		{
			LunarNotebookManager.Default.ShowModelMaskUI(location);

			// Location points are hidden only on a first show. A reshow keeps them as they are and
			// restarts the terrain through trackingOnDo instead of the to-terrain transition.
			if(!reshow)
				LunarNotebookManager.Default.HideLocationPoint();

			// The terrain object is the asset of the location's Notebook-type attachment, looked
			// up under the "moon" key.
			var attachment = location.Attachments.Find (i => i.UrlType == DordeZo.Model.LocationView.DetailType.Notebook);
			var terrain = DordeZo.Services.LocationsService.Default.GetAttachmentAsset(location.Id, attachment.Id, "moon");
			planet.moonSoundSwitch.Stop();
			planet.moonSoundSwitch.Play();
			terrain.SetActive (true);
			// This must be set before ToTerriainDo or trackingOnDo runs, because both read
			// notebook_scene_CurrentTerriain.
			ctrl.notebook_scene_CurrentTerriain = terrain; 
			if(reshow)
				ctrl.notebook_scene_trackingOnDo();
			else
				ctrl.notebook_scene_ToTerriainDo ();

			// Keeps the moon from taking drag input while the terrain is shown.
			planet.IsOnScene = false;
			LunarNotebookManager.Default.CurrentLocation = location;

		}
		public override void Exit() {
		}
		public override void Run() {
			// ModelIdle does nothing in Run, so the machine stays there until another state is set
			// from elsewhere.
			LunarNotebookManager.Default.Fsm.ChangeState(new StateModelIdle());
		}
	}
	#endregion

	#region State - MoonHold
	public class StateMoonHold : DordeZo.FSM.StateBase {
		NotebookPlanetRotation planet;
		Camera camera;
		Vector3 cameraUp;
		Vector3 cameraForward;
		HedgehogTeam.EasyTouch.Gesture lastGesture;
		float dragSpeed;

		public StateMoonHold(NotebookPlanetRotation planet, Camera camera) {
			this.planet = planet;
			this.camera = camera;
		}
		/// <summary>
		/// The gesture current at entry becomes the start point of the drag.
		/// </summary>
		public override void Enter() {
			cameraUp = camera.transform.up;
			cameraForward = camera.transform.forward;
			lastGesture = planet.TouchGesture;
			dragSpeed = 0;
			planet.PlayRollSound();

		}
		public override void Exit() {
		}

		/// <summary>
		/// Projects both screen points to depth 1000 and crosses the drag direction with the camera
		/// forward. The result is an axis across the drag, so the moon turns along it. For example,
		/// a rightward drag with an unrotated camera gives (1,0,0)×(0,0,1) = (0,−1,0).
		/// </summary>
		private Vector3 rotAxisFromScreenPoints(Vector2 from, Vector2 to)
		{
			Vector3 f = camera.ScreenToWorldPoint (new Vector3 (from.x, from.y, 1000));
			Vector3 t = camera.ScreenToWorldPoint (new Vector3 (to.x, to.y, 1000));
			Vector3 dir = t - f;
			Vector3 a = Vector3.Cross (dir.normalized, cameraForward);
			return a;
		}

		public override void Run() {
			HedgehogTeam.EasyTouch.Gesture g = planet.TouchGesture;
			cameraUp = camera.transform.up;
			cameraForward = camera.transform.forward;
			bool isUp = g.type == HedgehogTeam.EasyTouch.EasyTouch.EvtType.On_TouchUp;

			Vector2 point0 = lastGesture.position;
			Vector2 point1= g.position;
			// If the finger has not moved, the roll sound is muted and the frame is skipped while
			// the finger is down. On release the code falls through with dragSpeed 0, which leads
			// to Reset.
			if (point1 == point0) {
				dragSpeed = 0;
				planet.moonSoundRoll.volume = 0;
				if (!isUp) {
					return;
				}
			}
			Vector2 pointDistancePixel = point1 - point0;
			// Dividing by pixelWidth measures speed in screen widths. For example, 192 px on a
			// 1920 px screen over 0.02 s gives 0.1 / 0.02 = 5 widths per second.
			Vector2 pointDistance = pointDistancePixel / (float)camera.pixelWidth;
			dragSpeed = g.deltaTime != 0 ? pointDistance.magnitude / g.deltaTime : 0;

			Vector3 rotAxis = rotAxisFromScreenPoints(point0, point1);

			if (isUp == true) {
				if (dragSpeed != 0) {
					// The release speed becomes degrees per second for Roll: 5 × 100 × 0.5 = 250
					// with the default rotSpeed.
					float speed = dragSpeed * planet.rotSpeed * 0.5f;
					LunarNotebookManager.Default.Fsm.ChangeState(new StateMoonRoll(planet, speed, rotAxis));
				} else {
					planet.StopRollSound();
					LunarNotebookManager.Default.Fsm.ChangeState (new StateMoonReset (planet));
				}
			} else {
				// Turns 180 degrees per screen width dragged. lastGesture advances only here, so
				// the next frame measures from this position.
				planet.Rotate(dragSpeed * 180 * g.deltaTime, rotAxis);
				lastGesture = g;
			}
		}
	}
	#endregion
	#region State - MoonIdle
	public class StateMoonIdle : DordeZo.FSM.StateBase {
		NotebookPlanetRotation planet;
		public const float SelfRotateSpeed = 15;
		public StateMoonIdle(NotebookPlanetRotation planet) {
			this.planet = planet;
		}
		public override void Enter() {
			planet.StopRollSound();
		}
		public override void Exit() {
		}
		public override void Run() {
			// Turns at 15 degrees per second about the up axis captured in the planet's Awake; the
			// sign sets the direction.
			planet.SelfRotation(-SelfRotateSpeed * Time.deltaTime);
		}
	}
	#endregion

	#region State - MoonReset
	public class StateMoonReset : DordeZo.FSM.StateBase {
		NotebookPlanetRotation planet;
		Quaternion resetBeginRot;
		Quaternion resetToRot;
		float resetAngle;
		float resetDeltaAngle;
		public StateMoonReset(NotebookPlanetRotation planet) {
			this.planet = planet;
		}
		public override void Enter() {
			resetBeginRot = planet.transform.rotation;
			// The target is the minimal rotation that carries the current up back to SourceUp,
			// applied on top of the current rotation, so only the tilt is undone.
			resetToRot = Quaternion.FromToRotation(planet.transform.up, planet.SourceUp) * resetBeginRot;
			resetAngle = Quaternion.Angle(resetBeginRot, resetToRot);
			resetDeltaAngle = 0;
			planet.IsOnScene = true;

			LunarNotebookManager.Default.ShowLocationPoint();

		}
		public override void Exit() {
		}
		public override void Run() {
			// Progress is the angle swept at ResetSpeed divided by the total angle, so a 60-degree
			// tilt at 30 takes 2 s. With no tilt, resetAngle is 0, the division gives infinity,
			// and the reset ends on the first frame.
			resetDeltaAngle += planet.ResetSpeed * Time.deltaTime;
			float t = resetDeltaAngle / resetAngle;

			// ChangeState is called, but the final Lerp still runs with t = 1, so the moon lands
			// exactly on the target.
			if (t >= 1) {
				t = 1;
				LunarNotebookManager.Default.Fsm.ChangeState(new StateMoonIdle(planet));
			}
			Quaternion r = Quaternion.Lerp(resetBeginRot, resetToRot, t);
			planet.transform.rotation = r;
		}
	}
	#endregion

	#region State - MoonRoll
	public class StateMoonRoll : DordeZo.FSM.StateBase {
		NotebookPlanetRotation planet;
		float speed;
		Vector3 axis;
		public StateMoonRoll(NotebookPlanetRotation planet, float speed, Vector3 axis) {
			this.planet = planet;
			this.speed = speed;
			this.axis = axis;
		}
		public override void Enter() {
		}
		public override void Exit() {
			// The roll sound is stopped here, on every way out of Roll.
			planet.StopRollSound();
		}
		public override void Run() {
			// The state leaves only once speed falls to -10, so rotation passes through zero and
			// briefly reverses before Reset. From 250 with rotDrag 100 this takes 2.6 s. The
			// Rotate below still runs on the leaving frame.
			if (speed <= -10) {
				LunarNotebookManager.Default.Fsm.ChangeState(new StateMoonReset(planet));
			}
			planet.Rotate(speed * Time.deltaTime, axis);

			speed -= planet.rotDrag * Time.deltaTime;

		}
	}
	#endregion
	#region State - MoonShow
	public class StateMoonShow : DordeZo.FSM.StateBase {
		notebook_scene_animControl ctrl;
		NotebookPlanetRotation planet;
		public StateMoonShow(notebook_scene_animControl ctrl, NotebookPlanetRotation planet) {
			this.ctrl = ctrl;
			this.planet = planet;
		}
		public override void Enter() {
			ctrl.notebook_scene_trackingOnDo();
			planet.OnFound();
			planet.IsOnScene = true;
			LunarNotebookManager.Default.CurrentLocation = null;
		}
		public override void Exit() {
		}
		public override void Run() {
			// Waits until the control's six-second intro sets moon_basic_rotateRun, then hands off
			// to SlowDown.
			if (ctrl.moon_basic_rotateRun == false) {
				return;
			}
			LunarNotebookManager.Default.ShowState = true;
			LunarNotebookManager.Default.Fsm.ChangeState(new StateMoonSlowDown(planet));
		}
	}
	#endregion


	#region State - MoonSlowDown
	public class StateMoonSlowDown : DordeZo.FSM.StateBase {
		NotebookPlanetRotation planet;
		float speedEnd = StateMoonIdle.SelfRotateSpeed;
		float speedStart;
		float showTime;
		float showT;
		public StateMoonSlowDown(NotebookPlanetRotation planet) {
			this.planet = planet;
		}
		public override void Enter() {
			// Starts from the speed measured in the planet's LateUpdate, in degrees per second,
			// and eases to 15 over ShowTimeMax seconds.
			speedStart = planet.RotationSpeed;
		}
		public override void Exit() {
		}
		public override void Run() {
			// showTime is added after it is used, so the first frame eases from t = 0. With
			// speedStart 60 and ShowTimeMax 2, one second in gives Lerp(60, 15, 0.5) = 37.5.
			showT = showTime / planet.ShowTimeMax;
			if (showT > 1) {
				showT = 1;
				LunarNotebookManager.Default.Fsm.ChangeState(new StateMoonIdle(planet));
			}
			float nspeed = Mathf.Lerp(speedStart, speedEnd, showT);
			showTime += Time.deltaTime;
			planet.SelfRotation(-nspeed * Time.deltaTime);
		}
	}
	#endregion



}
