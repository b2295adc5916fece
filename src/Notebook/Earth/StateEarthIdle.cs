/*
 * Resting globe state that stops the roll sound on entry, then each frame turns the planet by
 * -SelfRotateSpeed times the frame time.
 */
using UnityEngine;

namespace Notebook.Earth
{
	public class StateEarthIdle : DordeZo.FSM.StateBase
	{
		private NotebookPlanetRotation planet;
		public StateEarthIdle(NotebookPlanetRotation planet)
		{
			this.planet = planet;
		}
		public override void Enter()
		{
			planet.StopRollSound ();
		}

		public override void Exit()
		{
		}

		public const float SelfRotateSpeed = 5;
		public override void Run()
		{
			planet.SelfRotation (-SelfRotateSpeed * Time.deltaTime);
		}
	}
}
