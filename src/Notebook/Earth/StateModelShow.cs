/*
 * Enters the terrain model view for a chosen LocationView. It shows the mask UI, restarts the
 * switch sound, finds or creates the EarthTerrain object, records the location on the manager and
 * asks the control to switch, then moves to StateModelIdle on the first Run. With reshow, the
 * location point stays as it is and tracking-found handling reruns instead of the terrain switch.
 */
using DordeZo.Model;
using UnityEngine;

namespace Notebook.Earth
{
	public class StateModelShow : DordeZo.FSM.StateBase
	{
		NotebookPlanetRotation planet;
		EarthNotebook_scene_animControl ctrl;
		LocationView location;
		bool reshow;

		public StateModelShow (NotebookPlanetRotation planet, EarthNotebook_scene_animControl ctrl, LocationView location, bool reshow = false)
		{
			this.planet = planet;
			this.ctrl = ctrl;
			this.location = location;
			this.reshow = reshow;
		}

		public override void Enter ()
		{
			EarthNotebookManager.Default.ShowModelMaskUI (location);

			if (!reshow) {
				EarthNotebookManager.Default.HideLocationPoint();
			}

			var notebook = location.Attachments.Find(i => i.UrlType == LocationView.DetailType.Notebook);

			planet.moonSoundSwitch.Stop ();
			planet.moonSoundSwitch.Play ();

			ctrl.notebook_scene_CurrentTerriain = GetEarthTerrain ();

			// Set before notebook_scene_ToTerriainDo, which loads the terrain for this location.
			EarthNotebookManager.Default.CurrentLocation = location;

			planet.IsOnScene = false;
			if (reshow)
				ctrl.notebook_scene_trackingOnDo ();
			else
				ctrl.notebook_scene_ToTerriainDo ();
		}

		public override void Exit()
		{
		}

		public override void Run()
		{
			EarthNotebookManager.Default.Fsm.ChangeState(new StateModelIdle());
		}

		/// <summary>
		/// Reuses an object named EarthTerrain, or instantiates the prefab and gives it that name
		/// so later lookups find it.
		/// </summary>
		private GameObject GetEarthTerrain()
		{
			GameObject earthTerrain = GameObject.Find("EarthTerrain");
			if (earthTerrain == null)
			{
				earthTerrain = Object.Instantiate(Resources.Load("prefabs/EarthTerrain")) as GameObject;
				earthTerrain.name = "EarthTerrain";
			}
			earthTerrain.SetActive(true);
			return earthTerrain;
		}
	}
}
