/*
 * Eases the globe until its up vector matches planet.SourceUp, marks it on scene, shows the
 * location point and then switches to StateEarthIdle.
 */
using UnityEngine;

namespace Notebook.Earth
{
	public class StateEarthReset : DordeZo.FSM.StateBase
	{
		private NotebookPlanetRotation planet;
		public StateEarthReset(NotebookPlanetRotation planet)
		{
			this.planet = planet;
		}
		private Quaternion resetBeginRot;
		private Quaternion resetToRot;
		private Quaternion resetQuat;
		private float resetAngle;
		private float resetDeltaAngle;
		public override void Enter()
		{
			resetBeginRot = planet.transform.rotation;
			// The world rotation carrying the current up onto SourceUp is applied on the left, so
			// the rest of the orientation is kept.
			resetQuat = Quaternion.FromToRotation (planet.transform.up, planet.SourceUp);
			resetToRot = resetQuat * resetBeginRot;
			resetAngle = Quaternion.Angle (resetBeginRot, resetToRot);
			resetDeltaAngle = 0;

			planet.IsOnScene = true;
			// show location point
			EarthNotebookManager.Default.ShowLocationPoint ();
		}

		public override void Exit()
		{
		}

		public override void Run()
		{			
			resetDeltaAngle += planet.ResetSpeed * Time.deltaTime * .2f;
			// Progress is the angle covered over the total angle. If the globe is already aligned,
			// resetAngle is 0 and t becomes infinite, which is clamped to 1, so the state ends on
			// the first frame.
			float t = resetDeltaAngle / resetAngle;
			if (t >= 1) {
				t = 1;
				EarthNotebookManager.Default.Fsm.ChangeState(new StateEarthIdle (planet));
			}
			Quaternion rot = Quaternion.Lerp (resetBeginRot, resetToRot, t);	
			planet.transform.rotation = rot;
		}
	}
}
