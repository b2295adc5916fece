/*
 * Entered when tracking is found. Enter starts the control's intro and marks the planet as on
 * scene, and Run waits for the intro to set Earth_basic_rotateRun before moving to
 * StateEarthSlowDown.
 */
using DordeZo.Model;
using UnityEngine;
using Vuforia;

namespace Notebook.Earth
{
	public class StateEarthShow : DordeZo.FSM.StateBase
	{
		private EarthNotebook_scene_animControl ctrl;
		private NotebookPlanetRotation planet;

		public StateEarthShow (EarthNotebook_scene_animControl ctrl, NotebookPlanetRotation planet)
		{
			this.ctrl = ctrl;
			this.planet = planet;
		}

		public override void Enter ()
		{
			ctrl.notebook_scene_trackingOnDo ();
			planet.OnFound ();
			planet.IsOnScene = true;
		}

		public override void Exit ()
		{
		}

		public override void Run ()
		{
			if (!ctrl.Earth_basic_rotateRun) {
				return;
			}
			EarthNotebookManager.Default.Fsm.ChangeState (new StateEarthSlowDown (planet));
		}
	}
}
