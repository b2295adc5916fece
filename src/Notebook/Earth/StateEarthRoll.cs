/*
 * Coasts the globe after a flick. Each frame it rotates about the fixed release axis by speed
 * times frame time while rotDrag lowers speed. It moves to StateEarthReset once speed reaches -10
 * and stops the roll sound on exit.
 */
using UnityEngine;

namespace Notebook.Earth
{
	public class StateEarthRoll : DordeZo.FSM.StateBase
	{
		private NotebookPlanetRotation planet;
		private float speed;
		private Vector3 axis;
		public StateEarthRoll(NotebookPlanetRotation planet, float speed, Vector3 axis)
		{
			this.planet = planet;
			this.speed = speed;
			this.axis = axis;
		}
		public override void Enter()
		{
		}

		public override void Exit()
		{
			planet.StopRollSound ();
		}

		public override void Run()
		{
			if (speed <= -10) {
				EarthNotebookManager.Default.Fsm.ChangeState(new StateEarthReset (planet));
			}
			planet.Rotate (speed * Time.deltaTime, axis);
			speed -= planet.rotDrag * Time.deltaTime;
		}
	}
}
