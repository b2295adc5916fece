/*
 * Lowers the globe's self-rotation from planet.RotationSpeed to 5 over ShowTimeMax seconds, then
 * switches to StateEarthIdle, whose fixed speed of 5 matches the end value.
 */
using UnityEngine;

namespace Notebook.Earth
{
	public class StateEarthSlowDown : DordeZo.FSM.StateBase
	{
		private NotebookPlanetRotation planet;
		public StateEarthSlowDown(NotebookPlanetRotation planet)
		{
			this.planet = planet;
		}

		private float speedStart;
		private float speedEnd = 5;
		float showTime = 0;
		float showT = 0;
		public override void Enter()
		{
			speedStart = planet.RotationSpeed;
		}

		public override void Exit()
		{
		}

		public override void Run()
		{
			// showT is computed before showTime grows, so the first frame uses speedStart. With
			// ShowTimeMax at 2, one second in gives the midpoint speed.
			showT = showTime / planet.ShowTimeMax;
			if (showT > 1)
			{
				showT = 1;
				EarthNotebookManager.Default.Fsm.ChangeState(new StateEarthIdle(planet));

			}
			float r = Mathf.Lerp(speedStart, speedEnd, showT);
			showTime += Time.deltaTime;
			planet.SelfRotation (-r * Time.deltaTime);

		}
	}
}
