/*
 * Leaves the terrain model view. It closes the model mask UI, restarts the switch sound, returns
 * the control to globe view, marks the planet on scene and clears the manager's current location.
 * On its first Run it hands over to StateEarthReset.
 */
using UnityEngine;
using Mapbox.Unity.Map;
using DordeZo.Model;

namespace Notebook.Earth
{
	public class StateModelHide : DordeZo.FSM.StateBase
	{
		EarthNotebook_scene_animControl ctrl;
		NotebookPlanetRotation planet;

		public StateModelHide(NotebookPlanetRotation planet, EarthNotebook_scene_animControl ctrl)
		{
			this.ctrl = ctrl;
			this.planet = planet;
		}
		public override void Enter()
		{

			EarthNotebookManager.Default.CloseModelMaskUI ();
			// sounds
			planet.moonSoundSwitch.Stop ();
			planet.moonSoundSwitch.Play ();

			ctrl.notebook_scene_ToNotebookDo ();

			planet.IsOnScene = true;

			// Cleared after notebook_scene_ToNotebookDo has already hidden the terrain.
			EarthNotebookManager.Default.CurrentLocation = null;
		}

		public override void Exit()
		{
		}

		public override void Run()
		{
			EarthNotebookManager.Default.Fsm.ChangeState(new StateEarthReset (planet));
		}
	}
}
