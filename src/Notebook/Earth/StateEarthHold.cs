/*
 * FSM state for dragging the globe. Each Run compares the current touch position with the previous
 * one and turns the move into a rotation axis and a speed measured in screen widths per second,
 * then rotates the planet. On release it hands over to StateEarthRoll with that speed, or to
 * StateEarthReset if the finger had stopped.
 */
using DordeZo.Model;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;

namespace Notebook.Earth
{
	public class StateEarthHold : DordeZo.FSM.StateBase
	{
		private NotebookPlanetRotation planet;
		private Camera camera;

		private Vector3 cameraForward;
		private Gesture lastGesture;
		private float dragSpeed;

		public StateEarthHold(NotebookPlanetRotation planet, Camera camera)
		{
			this.planet = planet;
			this.camera = camera;
		}

		public override void Enter()
		{
			cameraForward = camera.transform.forward;
			lastGesture = planet.TouchGesture;
			dragSpeed = 0;

			// sound roll
			planet.PlayRollSound ();
		}

		public override void Exit()
		{
		}

		Vector3 rotAxisFromScreenPoints(Vector2 from, Vector2 to)
		{
			// Both points are projected 1000 units in front of the camera. Crossing the drag
			// direction with the view direction gives an axis perpendicular to both.
			var screenFrom = camera.ScreenToWorldPoint (new Vector3 (from.x, from.y, 1000));
			var screenTo = camera.ScreenToWorldPoint (new Vector3 (to.x, to.y, 1000));
			var v = screenTo - screenFrom;
			var axis = Vector3.Cross(v.normalized, cameraForward);
			return axis;
		}

		public override void Run()
		{
			var gesture = planet.TouchGesture;
			cameraForward = camera.transform.forward;
			bool onTouchUp = gesture.type == EasyTouch.EvtType.On_TouchUp;

			Vector2 lastp = lastGesture.position;
			Vector2 cp = gesture.position;

			// A still finger zeroes the speed and mutes the roll sound. If the touch was released,
			// it goes on so that a zero speed leads to the reset.
			if (cp == lastp) 
			{
				dragSpeed = 0;
				planet.moonSoundRoll.volume = 0f;
				if (!onTouchUp) {
					return;
				}
			}
			Vector2 diff = cp - lastp;
			Vector2 spd = diff / camera.pixelWidth;
			// For example, a 100 px move on a 1000 px wide camera in 0.02 s gives 0.1 / 0.02 = 5.
			dragSpeed = gesture.deltaTime != 0 ? spd.magnitude / gesture.deltaTime : 0;

			Vector3 axis = rotAxisFromScreenPoints (lastp, cp);
			if (onTouchUp) {
				if (dragSpeed != 0)
				{
					float speed = dragSpeed * planet.rotSpeed * .5f;
					EarthNotebookManager.Default.Fsm.ChangeState(new StateEarthRoll (planet, speed, axis));
				}
				else 
				{
					planet.StopRollSound ();
					EarthNotebookManager.Default.Fsm.ChangeState(new StateEarthReset (planet));
				}
			} else 
			{
				planet.Rotate (dragSpeed * 180 * gesture.deltaTime, axis);
				// lastGesture advances only while dragging, so the next frame measures from this
				// one.
				lastGesture = gesture;
			}
		}
	}
}
